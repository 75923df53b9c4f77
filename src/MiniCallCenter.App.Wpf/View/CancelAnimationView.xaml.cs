/*
 * ReactiveUI code-behind for a view whose DataContext follows ViewModel while the view is
 * activated. The binding is disposed when the view is deactivated, and the untyped
 * IViewFor.ViewModel shares the typed property.
 */
using MiniCallCenter.App.Wpf.ViewModel;
using ReactiveUI;
using System.Reactive.Disposables;

namespace MiniCallCenter.App.Wpf.View
{
    /// <summary>
    /// Логика взаимодействия для CancelAnimationView.xaml
    /// </summary>
    public partial class CancelAnimationView : IViewFor<CancelAnimationViewModel>
    {
        #region Properties

        public CancelAnimationViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            // A value that is not a CancelAnimationViewModel throws InvalidCastException; null is
            // accepted.
            set => ViewModel = (CancelAnimationViewModel)value;
        }

        #endregion

        #region Ctors

        public CancelAnimationView()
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
