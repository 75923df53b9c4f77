/*
 * Grid whose visibility can be driven by a bindable bool instead of a Visibility value. True shows
 * the grid; false collapses it, so it also gives up its layout space. The default is true.
 */
using System.Windows;
using System.Windows.Controls;

namespace MiniCallCenter.App.Wpf.Helpers
{
    public class GridExtensionControl : Grid
    {
        public static readonly DependencyProperty IsVisibilityProperty
            = DependencyProperty.Register(
                nameof(IsVisibility), 
                typeof(bool), 
                typeof(GridExtensionControl),
                new PropertyMetadata(true));

        public bool IsVisibility
        {
            get => (bool) GetValue(IsVisibilityProperty);
            set => SetValue(IsVisibilityProperty, value);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Only changes to IsVisibility are mapped onto Visibility. Every other property goes
            // through base handling only, which already ran above.
            if (e.Property == IsVisibilityProperty)
            {
                Visibility = (bool) e.NewValue 
                             ? Visibility.Visible 
                             : Visibility.Collapsed;
            }
        }
    }
}
