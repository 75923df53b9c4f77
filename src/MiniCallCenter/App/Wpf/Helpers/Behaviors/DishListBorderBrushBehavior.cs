/*
 * Sets a Border's brush from the order status: light gray for New and black for Pending and
 * Overdue. The brush is applied when the Border loads and again whenever the status changes after
 * attach.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;

namespace MiniCallCenter.App.Wpf.Helpers.Behaviors
{
    /// <summary>
    /// Behaviors для Border.
    /// </summary>
    public class DishListBorderBrushBehavior : Behavior<Border>
    {
        /// <summary>
        /// Свойство зависимости - Тип заказа.
        /// </summary>
        public static readonly DependencyProperty OrderStatusProperty =
            DependencyProperty.Register(
                nameof(OrderStatus),
                typeof(DeliveryOrderStatus),
                typeof(DishListBorderBrushBehavior),
                new PropertyMetadata(DeliveryOrderStatus.New));

        /// <summary>
        /// Тип заказа.
        /// </summary>
        public DeliveryOrderStatus OrderStatus
        {
            get => (DeliveryOrderStatus)GetValue(OrderStatusProperty);
            set => SetValue(OrderStatusProperty, value);
        }

        /// <inheritdoc />
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += (_, _) =>
            {
                UpdateControl(OrderStatus);
            };
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Skips changes that arrive before attach and changes where the new status equals the
            // old one.
            if (e.Property == OrderStatusProperty && AssociatedObject is not null &&
                (DeliveryOrderStatus)e.NewValue != (DeliveryOrderStatus)e.OldValue)
            {
                UpdateControl((DeliveryOrderStatus)e.NewValue);
            }
        }

        /// <summary>
        /// A status other than the three checked leaves the current border brush in place. A
        /// missing resource key gives a null brush.
        /// </summary>
        private void UpdateControl(DeliveryOrderStatus status)
        {
            if (status == DeliveryOrderStatus.New)
            {
                AssociatedObject.BorderBrush = AssociatedObject
                    .TryFindResource("LightGrayColorBrush") as Brush;
            }

            if (status == DeliveryOrderStatus.Pending)
            {
                AssociatedObject.BorderBrush = AssociatedObject
                    .TryFindResource("BlackColorBrush") as Brush;
            }

            if (status == DeliveryOrderStatus.Overdue)
            {
                AssociatedObject.BorderBrush = AssociatedObject
                    .TryFindResource("BlackColorBrush") as Brush;
            }
        }
    }
}
