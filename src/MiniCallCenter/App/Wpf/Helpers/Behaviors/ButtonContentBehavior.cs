/*
 * When the button loads, its content is replaced with FirstValue followed by SecondValue if both
 * are non-empty. Otherwise the existing content is kept. Content is set only in the Loaded
 * handler, and the class does not react to later changes of either value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace MiniCallCenter.App.Wpf.Helpers.Behaviors
{
    /// <summary>
    /// Behavior для Button.
    /// </summary>
    public class ButtonContentBehavior : Behavior<Button>
    {
        /// <summary>
        /// Свойство зависимости - Первое значение.
        /// </summary>
        public static readonly DependencyProperty FirstValueProperty =
            DependencyProperty.Register(
                nameof(FirstValue),
                typeof(string),
                typeof(ButtonContentBehavior),
                new PropertyMetadata(String.Empty));

        /// <summary>
        /// Свойство зависимости - Второе значение.
        /// </summary>
        public static readonly DependencyProperty SecondValueProperty =
            DependencyProperty.Register(
                nameof(SecondValue),
                typeof(string),
                typeof(ButtonContentBehavior),
                new PropertyMetadata(String.Empty));

        /// <summary>
        /// Первое значение.
        /// </summary>
        public string FirstValue
        {
            get => (string)GetValue(FirstValueProperty);
            set => SetValue(FirstValueProperty, value);
        }

        /// <summary>
        /// Второе значение.
        /// </summary>
        public string SecondValue
        {
            get => (string)GetValue(SecondValueProperty);
            set => SetValue(SecondValueProperty, value);
        }

        /// <inheritdoc />
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += (_, _) =>
            {
                // Example: "Order " and "#5" give "Order #5". If either value is null or empty,
                // the content is assigned back to itself unchanged.
                AssociatedObject.Content = !string.IsNullOrEmpty(FirstValue) && !string.IsNullOrEmpty(SecondValue) ?
                    FirstValue + SecondValue :
                    AssociatedObject.Content;
            };
        }
    }
}
