/*
 * ReactiveUI code-behind for a view. While the view is activated, it pushes its current ViewModel
 * into DataContext so the XAML bindings can see it. The untyped IViewFor.ViewModel reads and
 * writes the same typed property.
 */
using MiniCallCenter.App.Wpf.ViewModel;
using ReactiveUI;
using System.Reactive.Disposables;

namespace MiniCallCenter.App.Wpf.View
{
    /// <summary>
    /// Логика взаимодействия для AcceptAnimationView.xaml
    /// </summary>
    public partial class AcceptAnimationView : IViewFor<AcceptAnimationViewModel>
    {
        #region Properties

        public AcceptAnimationViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            // A value of another type throws InvalidCastException; null passes through.
            set => ViewModel = (AcceptAnimationViewModel)value;
        }

        #endregion

        #region Ctors

        public AcceptAnimationView()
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
