/*
 * Sets a TextBlock to an upper-case Accept label when the transfer time is zero and to the
 * transfer-time label otherwise. The text is set when the TextBlock loads and again whenever
 * TimeTransfer changes after the behavior is attached.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;
using MiniCallCenter.App.Wpf.Resource.Localization;

namespace MiniCallCenter.App.Wpf.Helpers.Behaviors
{
    /// <summary>
    /// Behavior для TextBlock надписи "Принять или во сколько забрать".
    /// </summary>
    public class ButtonAcceptTextBehaviors : Behavior<TextBlock>
    {
        /// <summary>
        /// Свойство зависимости - Время до доставки.
        /// </summary>
        public static readonly DependencyProperty TimeTransferProperty =
            DependencyProperty.Register(
                nameof(TimeTransfer),
                typeof(TimeSpan),
                typeof(ButtonAcceptTextBehaviors),
                new PropertyMetadata(default(TimeSpan)));

        /// <summary>
        /// Время до доставки.
        /// </summary>
        public TimeSpan? TimeTransfer
        {
            get => (TimeSpan?)GetValue(TimeTransferProperty);
            set => SetValue(TimeTransferProperty, value);
        }

        /// <inheritdoc />
        protected override void OnAttached()
        {
            base.OnAttached();
            // On load, an unset transfer time reads as zero, so the Accept label is shown.
            AssociatedObject.Loaded += (_, _) =>
            {
                if (TimeTransfer.HasValue)
                {
                    AssociatedObject.Text = GetTextElement(TimeTransfer);
                }
            };
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Only TimeTransfer changes are handled, and only once the behavior is attached to a
            // TextBlock.
            if (e.Property == TimeTransferProperty && e.NewValue is not null && AssociatedObject is not null)
            {
                AssociatedObject.Text = GetTextElement(TimeTransfer);
            }
        }

        private string GetTextElement(TimeSpan? timeTransfer)
        {
            // Any nonzero value, including a negative one, selects the transfer-time label.
            // ToUpper uses the current culture.
            return timeTransfer != TimeSpan.Zero ? Widget.TimeTransfer.ToUpper() : Widget.Accept.ToUpper();
        }
    }
}
