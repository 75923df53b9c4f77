/*
 * Code-behind for the order screen. During activation it mirrors ViewModel into DataContext and
 * binds four view model commands to buttons: cancel (navigating to the cancellation-cause step),
 * adding and removing a time transfer, and confirming the order. Every binding is tied to the
 * activation disposable, so it is dropped when the view deactivates and rebuilt on the next
 * activation.
 */
using MiniCallCenter.App.Wpf.Converters;
using MiniCallCenter.App.Wpf.ViewModel;
using ReactiveUI;
using System.Reactive.Disposables;
using System.Windows.Controls;
using Splat;
using MahApps.Metro.Controls;

namespace MiniCallCenter.App.Wpf.View
{
    /// <summary>
    /// Логика взаимодействия для OrderView.xaml
    /// </summary>
    public partial class OrderView : IViewFor<OrderViewModel>
    {
        #region Properties

        public OrderViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            // A value of the wrong type throws InvalidCastException here; null is accepted.
            set => ViewModel = (OrderViewModel)value;
        }

        #endregion

        #region Ctors

        public OrderView()
        {
            var hideCancelButtonForProcessed = false;

            InitializeComponent();
            this.WhenActivated(d =>
            {
                this.WhenAnyValue(vm => vm.ViewModel).BindTo(this, v => v.DataContext).DisposeWith(d);
                // Each button takes the command, so its enabled state follows the command's
                // CanExecute; disabling an action belongs in the view model.
                this.BindCommand(ViewModel, vm => vm.NavigateToCauseCancelCommand,  v => v.CancelButton).DisposeWith(d);
                this.BindCommand(ViewModel, vm => vm.AddTimeTransferCommand,        v => v.AddTimeTransfer).DisposeWith(d);
                this.BindCommand(ViewModel, vm => vm.RemoveTimeTransferCommand,     v => v.RemoveTimeTransfer).DisposeWith(d);
                this.BindCommand(ViewModel, vm => vm.ConfirmOrderCommand,           v => v.ConfirmButton).DisposeWith(d);

                if (hideCancelButtonForProcessed)
                    this.WhenAnyObservable(x => x.ViewModel.CanCancelObservable)
                        .BindTo(this, x => x.CancelButton.Visibility, null, new TrueToVisibleConverter())
                        .DisposeWith(d);
            });
        }

        #endregion
    }
}
