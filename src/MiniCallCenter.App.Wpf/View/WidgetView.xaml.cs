/*
 * Widget window that creates its WidgetViewModel in the constructor. While active, it uses that
 * view model as DataContext and keeps WidgetIsVisibility two-way bound to whether WidgetPanel's
 * pane is open.
 */
using MahApps.Metro.Controls;
using MiniCallCenter.App.Wpf.Helpers;
using MiniCallCenter.App.Wpf.ViewModel;
using ReactiveUI;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace MiniCallCenter.App.Wpf.View
{
    /// <summary>
    /// Логика взаимодействия для WidgetView.xaml
    /// </summary>
    public partial class WidgetView : Window, IViewFor<WidgetViewModel>
    {
        /// <summary>
        /// Текущее ViewModel
        /// </summary>
        public WidgetViewModel ViewModel { get; set; }

        /// <summary>
        /// Заглушка для ReactiveUI. Позволяет изменить вью модел
        /// </summary>
        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (WidgetViewModel)value;
        }


        public WidgetView()
        {
            InitializeComponent();
            // Set before WhenActivated so both bindings find a view model when activation runs.
            ViewModel = new WidgetViewModel(null);

            this.WhenActivated(d =>
            {
                this.WhenAnyValue(x => x.ViewModel).BindTo(this, x => x.DataContext).DisposeWith(d);
                // Bind is two-way: setting WidgetIsVisibility opens or closes the pane, and
                // closing the pane from the UI writes false back to the view model.
                this.Bind(ViewModel, vm => vm.WidgetIsVisibility, v => v.WidgetPanel.IsPaneOpen).DisposeWith(d);
            });
        }
    }
}
