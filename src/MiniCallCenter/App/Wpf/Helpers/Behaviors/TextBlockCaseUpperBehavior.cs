/*
 * Upper-cases a TextBlock's text when the behavior is attached, and writes a string from a
 * property change in upper case when the TextBlock has no text.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace MiniCallCenter.App.Wpf.Helpers.Behaviors
{
    /// <summary>
    /// Behavior для TextBlock.
    /// </summary>
    public class TextBlockCaseUpperBehavior : Behavior<TextBlock>
    {
        /// <inheritdoc />
        protected override void OnAttached()
        {
            if (AssociatedObject.Text is { } value)
            {
                // SetCurrentValue changes the shown value without replacing a binding on Text.
                AssociatedObject.SetCurrentValue(TextBlock.TextProperty, value.ToUpper());
            }

            base.OnAttached();
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only string values are used, and only when the TextBlock's text is null.
            if (e.NewValue is string value)
            {
                if (AssociatedObject.Text is null)
                {
                    AssociatedObject.Text = value.ToUpper();
                }
            }

            base.OnPropertyChanged(e);
        }
    }
}
