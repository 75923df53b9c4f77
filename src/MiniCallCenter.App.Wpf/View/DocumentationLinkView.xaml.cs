/*
 * Code-behind for a ReactiveUI view. While the view is active, it copies ViewModel into
 * DataContext so XAML bindings follow whichever view model is assigned, and it wires NavigateBack
 * to the back button. Both bindings are disposed on deactivation.
 */
using MiniCallCenter.App.Wpf.ViewModel;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows.Controls;
using Splat;
using MahApps.Metro.Controls;

namespace MiniCallCenter.App.Wpf.View
{
    /// <summary>
    /// Логика взаимодействия для DocumentationLinkView.xaml
    /// </summary>
    public partial class DocumentationLinkView : IViewFor<DocumentationLinkViewModel>
    {
        #region Properties

        public DocumentationLinkViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            // Assigning an object of another type through the interface throws
            // InvalidCastException; null passes through unchanged.
            set => ViewModel = (DocumentationLinkViewModel)value;
        }

        #endregion

        #region Ctors

        public DocumentationLinkView()
        {
            InitializeComponent();
            this.WhenActivated(d =>
            {
                this.WhenAnyValue(vm => vm.ViewModel).BindTo(this, v => v.DataContext).DisposeWith(d);
                this.BindCommand(ViewModel, vm => vm.NavigateBack, v => v.ButtonBackNavigate).DisposeWith(d);
            });
        }

        #endregion
    }
}
