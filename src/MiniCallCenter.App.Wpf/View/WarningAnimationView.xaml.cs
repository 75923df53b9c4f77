/*
 * ReactiveUI code-behind for a view. While the view is activated, each ViewModel value is copied
 * into DataContext for the XAML bindings, and the untyped IViewFor.ViewModel goes through the
 * typed property.
 */
using MiniCallCenter.App.Wpf.ViewModel;
using ReactiveUI;
using System.Reactive.Disposables;

namespace MiniCallCenter.App.Wpf.View
{
    /// <summary>
    /// Логика взаимодействия для WarningAnimationView.xaml
    /// </summary>
    public partial class WarningAnimationView : IViewFor<WarningAnimationViewModel>
    {
        #region Properties

        public WarningAnimationViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            // A value that is not a WarningAnimationViewModel throws InvalidCastException; null is
            // accepted.
            set => ViewModel = (WarningAnimationViewModel)value;
        }

        #endregion

        #region Ctors

        public WarningAnimationView()
        {
            InitializeComponent();
            this.WhenActivated(d =>
            {
                this.WhenAnyValue(vm => vm.ViewModel).BindTo(this, v => v.DataContext).DisposeWith(d);
            });
        }

        #endregion
    }
}
