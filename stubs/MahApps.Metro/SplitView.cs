// Stand-in for MahApps.Metro (not served here): SplitView with a pane shown only while IsPaneOpen, beside its content.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// Here the pane docks left beside the content and is only collapsed when closed; MahApps'
    /// SplitView also offers overlay and compact display modes and pane-length settings, which this
    /// stub lacks.
    /// </summary>
    [ContentProperty(nameof(Content))]
    public class SplitView : Decorator
    {
        public static readonly DependencyProperty IsPaneOpenProperty = DependencyProperty.Register(
            nameof(IsPaneOpen), typeof(bool), typeof(SplitView),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (o, e) => ((SplitView)o)._pane.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        public static readonly DependencyProperty PaneProperty = DependencyProperty.Register(
            nameof(Pane), typeof(object), typeof(SplitView),
            new PropertyMetadata(null, (o, e) => ((SplitView)o)._pane.Content = e.NewValue));

        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            nameof(Content), typeof(object), typeof(SplitView),
            new PropertyMetadata(null, (o, e) => ((SplitView)o)._content.Content = e.NewValue));

        private readonly ContentPresenter _pane = new() { Visibility = Visibility.Collapsed };
        private readonly ContentPresenter _content = new();

        public SplitView()
        {
            DockPanel.SetDock(_pane, Dock.Left);
            Child = new DockPanel { Children = { _pane, _content } };
        }

        public bool IsPaneOpen
        {
            get => (bool)GetValue(IsPaneOpenProperty);
            set => SetValue(IsPaneOpenProperty, value);
        }

        public object Pane
        {
            get => GetValue(PaneProperty);
            set => SetValue(PaneProperty, value);
        }

        public object Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }
    }
}
