/*
 * Colors a Border from an order's status and transfer time. Update runs once when the behavior is
 * attached and again on every change of one of its dependency properties. For a New order, the
 * border and background are green when the transfer time is zero and orange otherwise. For other
 * statuses, the border is black and the background is chosen by status. Brushes are found by
 * resource key from the Border's resource scope, and a key that is not found gives a null brush.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;

namespace MiniCallCenter.App.Wpf.Helpers.Behaviors
{
    /// <summary>
    /// Behaviors для Border.
    /// </summary>
    public class ButtonAcceptBehaviors : Behavior<Border>
    {
        /// <summary>
        /// Свойство зависимости - Тип заказа.
        /// </summary>
        public static readonly DependencyProperty StatusProperty =
            DependencyProperty.Register(
                nameof(Status),
                typeof(DeliveryOrderStatus),
                typeof(ButtonAcceptBehaviors),
                new PropertyMetadata(DeliveryOrderStatus.New));

        /// <summary>
        /// Свойство зависимости - Время до доставки.
        /// </summary>
        public static readonly DependencyProperty TransferTimeProperty =
            DependencyProperty.Register(
                nameof(TimeTransfer),
                typeof(TimeSpan),
                typeof(ButtonAcceptBehaviors),
                new PropertyMetadata(default(TimeSpan)));

        /// <summary>
        /// Тип заказа.
        /// </summary>
        public DeliveryOrderStatus? Status
        {
            // The stored value is a DeliveryOrderStatus that defaults to New; the cast result is
            // then wrapped into the nullable property type.
            get => (DeliveryOrderStatus)GetValue(StatusProperty);
            set => SetValue(StatusProperty, value);
        }

        /// <summary>
        /// Время до доставки.
        /// </summary>
        public TimeSpan? TimeTransfer
        {
            // The registered type is TimeSpan with a zero default, so an unset transfer time reads
            // as zero, not null.
            get => (TimeSpan?)GetValue(TransferTimeProperty);
            set => SetValue(TransferTimeProperty, value);
        }

        /// <inheritdoc />
        protected override void OnAttached()
        {
            base.OnAttached();
            // Colors are applied at attach because bindings may have set the values before
            // AssociatedObject existed.
            Update();
        }

        private void Update()
        {
            // Property changes can arrive before attach, when AssociatedObject is still null, so
            // Update does nothing then.
            if (AssociatedObject is null || Status is null || TimeTransfer is null)
            {
                return;
            }

            if (Status == DeliveryOrderStatus.New)
            {
                // Example: status New with transfer 00:00 gives green; with 00:15 it gives orange.
                AssociatedObject.BorderBrush = TimeTransfer == TimeSpan.Zero ?
                    AssociatedObject.TryFindResource("GreenColorBrush") as Brush :
                    AssociatedObject.TryFindResource("OrangeColorBrush") as Brush;

                AssociatedObject.Background = TimeTransfer == TimeSpan.Zero ?
                    AssociatedObject.TryFindResource("GreenColorBrush") as Brush :
                    AssociatedObject.TryFindResource("OrangeColorBrush") as Brush;
            }
            else
            {
                AssociatedObject.BorderBrush = AssociatedObject.TryFindResource("BlackColorBrush") as Brush;
                // Pending gives the orange card brush and Overdue the red one; any other status
                // keeps the current background.
                AssociatedObject.Background = Status switch
                {
                    DeliveryOrderStatus.Pending => AssociatedObject.TryFindResource("CardOrangeColorBrush") as Brush,
                    DeliveryOrderStatus.Overdue => AssociatedObject.TryFindResource("CardRedColorBrush") as Brush,
                    _ => AssociatedObject.Background
                };
            }
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Every property change on the behavior repaints, so the colors follow both Status and
            // TimeTransfer.
            Update();
        }
    }
}
