/*
 * Shows the time left until a deadline on a TextBlock. It uses HH:mm if the deadline falls today,
 * a tomorrow or day-after-tomorrow label for the next two dates, and a day-and-month date beyond
 * that. The font size is 28 for today and 22 for the others, and the text is refreshed on load and
 * on every property change once the behavior is attached.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;
using MiniCallCenter.App.Wpf.Resource.Localization;

namespace MiniCallCenter.App.Wpf.Helpers.Behaviors
{
    /// <summary>
    /// Behavior для TextBlock надписи с оставшимся временем до просрочки.
    /// </summary>
    public class DurationBehavior : Behavior<TextBlock>
    {
        /// <summary>
        /// Свойство зависимости - Время до просрочки.
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
            DependencyProperty.Register(
                nameof(Duration),
                typeof(TimeSpan),
                typeof(DurationBehavior),
                new PropertyMetadata(TimeSpan.Zero));

        /// <summary>
        /// Время до просрочки.
        /// </summary>
        public TimeSpan Duration
        {
            get => (TimeSpan)GetValue(DurationProperty);
            set => SetValue(DurationProperty, value);
        }

        /// <inheritdoc />
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += (_, _) =>
            {
                UpdateControl();
            };
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Any change, not only Duration, triggers a refresh, as long as a TextBlock is
            // attached.
            if (AssociatedObject is not null)
            {
                UpdateControl();
            }
        }

        private void UpdateControl()
        {
            // The current time is taken once so that every date comparison below uses the same
            // instant.
            var now = DateTime.Now;
            var time = now.Add(Duration);

            if (time.Date == now.Date)
            {
                // Duration on the same date is under a day, so hours and minutes suffice. Example:
                // 2h05m shows 02:05.
                AssociatedObject.Text = $"{Duration.Hours:00}:{Duration.Minutes:00}".ToUpper();
                AssociatedObject.FontSize = 28;
            }

            // Calendar dates are compared, not elapsed time. Example: at 22:00, a duration of 3
            // hours ends at 01:00 the next day and shows the tomorrow label.
            if (time.Date == now.Add(TimeSpan.FromDays(1.0)).Date)
            {
                AssociatedObject.Text = Widget.Tomorrow.ToUpper();
                AssociatedObject.FontSize = 22;
            }

            if (time.Date == now.Add(TimeSpan.FromDays(2.0)).Date)
            {
                AssociatedObject.Text = Widget.DayAfterTomorrow.ToUpper();
                AssociatedObject.FontSize = 22;
            }

            if (time.Date > now.Add(TimeSpan.FromDays(2.0)).Date)
            {
                // The month name follows the current culture. A negative duration that ends on an
                // earlier date matches no branch, and the text stays as it was.
                AssociatedObject.Text = time.Date.ToString("dd MMMM").ToUpper();
                AssociatedObject.FontSize = 22;
            }
        }
    }
}
