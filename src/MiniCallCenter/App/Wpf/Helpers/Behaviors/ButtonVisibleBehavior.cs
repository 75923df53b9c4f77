/*
 * When the button loads, it is shown if IsOwnDelivery is true and hidden otherwise; the property
 * defaults to true, so an unbound button stays visible.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace MiniCallCenter.App.Wpf.Helpers.Behaviors
{
    /// <summary>
    /// Behavior для button Видимости.
    /// </summary>
    public class ButtonVisibleBehavior : Behavior<Button>
    {
        /// <summary>
        /// Свойство зависимости - Заказ от компании доставки.
        /// </summary>
        public static readonly DependencyProperty IsOwnDeliveryProperty =
            DependencyProperty.Register(
                nameof(IsOwnDelivery),
                typeof(bool),
                typeof(ButtonVisibleBehavior),
                new PropertyMetadata(true));

        /// <summary>
        /// Заказ от компании доставки.
        /// </summary>
        public bool IsOwnDelivery
        {
            get => (bool)GetValue(IsOwnDeliveryProperty);
            set => SetValue(IsOwnDeliveryProperty, value);
        }

        /// <inheritdoc />
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += (_, _) =>
            {
                // Hidden, not Collapsed, so the button keeps its layout space. This is evaluated
                // only on Loaded.
                AssociatedObject.Visibility = IsOwnDelivery ? Visibility.Visible : Visibility.Hidden;
            };
        }
    }
}
