/*
 * Code-behind for a ReactiveUI view that shows an order number, with back and cancel-order buttons
 * bound to view model commands. On each activation the view model is copied into DataContext and
 * the bindings are made, and the CompositeDisposable releases them all on deactivation.
 */
using System.Reactive.Disposables;
using MiniCallCenter.App.Wpf.ViewModel;
using ReactiveUI;

namespace MiniCallCenter.App.Wpf.View;

public partial class CauseNoDishView : IViewFor<CauseNoDishViewModel>
{
    public CauseNoDishView()
    {
        InitializeComponent();
        this.WhenActivated((CompositeDisposable disposable) =>
        {
            this.WhenAnyValue(vm => vm.ViewModel).BindTo(this, v => v.DataContext).DisposeWith(disposable);
            this.BindCommand(this.ViewModel, vm => vm.NavigateBack,
                v => v.ButtonBackNavigate).DisposeWith(disposable);
            this.Bind(this.ViewModel, vm => vm.OrderNumber, v => v.OrderNumber.Text).DisposeWith(disposable);
            this.BindCommand(this.ViewModel, vm => vm.CancelOrderCommand,
                v => v.ButtonCancelOrder).DisposeWith(disposable);
        });
    }

    /// <summary>
    /// Unlike the dependency property in the cancel view, this is a plain auto-property.
    /// </summary>
    public CauseNoDishViewModel ViewModel { get; set; }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (CauseNoDishViewModel)value;
    }
}
