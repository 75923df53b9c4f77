/*
 * Shows a time in HH:mm on a TextBlock, computed as the expected time plus the transfer time. The
 * text is set when the TextBlock loads and again when either property changes after the behavior
 * is attached.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace MiniCallCenter.App.Wpf.Helpers.Behaviors
{
    /// <summary>
    /// Behavior для TextBlock ExpectedTime во сколько забрать.
    /// </summary>
    public class ButtonAcceptTimeBehaviors : Behavior<TextBlock>
    {
        /// <summary>
        /// Свойство зависимости - Время до доставки.
        /// </summary>
        public static readonly DependencyProperty TimeTransferProperty =
            DependencyProperty.Register(
                nameof(TimeTransfer),
                typeof(TimeSpan),
                typeof(ButtonAcceptTimeBehaviors),
                new PropertyMetadata(default(TimeSpan)));

        /// <summary>
        /// Свойство зависимости - Запланированное время выполнения.
        /// </summary>
        public static readonly DependencyProperty ExpectedTimeProperty =
            DependencyProperty.Register(
                nameof(ExpectedTime),
                typeof(DateTime),
                typeof(ButtonAcceptTimeBehaviors),
                new PropertyMetadata(default(DateTime)));

        /// <summary>
        /// Время до доставки.
        /// </summary>
        public TimeSpan? TimeTransfer
        {
            get => (TimeSpan?)GetValue(TimeTransferProperty);
            set => SetValue(TimeTransferProperty, value);
        }

        /// <summary>
        /// Запланированное время выполнения.
        /// </summary>
        public DateTime? ExpectedTime
        {
            // Because the property stores a DateTime, the getter always returns a value; when
            // unset, this is DateTime's default.
            get => (DateTime?)GetValue(ExpectedTimeProperty);
            set => SetValue(ExpectedTimeProperty, value);
        }

        /// <inheritdoc />
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += (_, _) =>
            {
                if (ExpectedTime.HasValue)
                {
                    // Example: expected 13:40 with transfer 00:20 shows 14:00; HH gives a 24-hour
                    // clock.
                    AssociatedObject.Text = (TimeTransfer.HasValue ?
                        ExpectedTime?.Add(TimeTransfer.Value) :
                        ExpectedTime)?.ToString("HH:mm");
                }
            };
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Either property change rewrites the text, but only once a TextBlock is attached.
            if ((e.Property == TimeTransferProperty || e.Property == ExpectedTimeProperty) && e.NewValue is not null && AssociatedObject is not null)
            {
                // A zero transfer shows the expected time as it is. Example: expected 09:05 with
                // transfer 00:00 shows 09:05, and with 01:30 it shows 10:35.
                AssociatedObject.Text = (TimeTransfer?.TotalSeconds != 0 ?
                    ExpectedTime?.Add(TimeTransfer!.Value) :
                    ExpectedTime)?.ToString("HH:mm");
            }
        }
    }
}
