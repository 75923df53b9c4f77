/*
 * Presents one delivery order and turns user actions on it into order-change messages. The
 * constructor stores the order model and host screen, resolves the cancel-cause service, then runs
 * Initialize to build the commands and subscriptions. Whenever Model changes, its fields are
 * copied into the reactive properties the view binds to. The time-transfer commands move
 * TimeTransfer by StepTimeTransfer and drive _canExecute, which gates the remove command. Confirm
 * and cancel publish OrderChange values on RxOrderHelper.ChangeOrder or navigate the host router.
 * Updates for the same order on RxOrderHelper.UpdateOrderModel replace Model, which runs the copy
 * again.
 */
using DynamicData.Binding;
using MiniCallCenter.App.Wpf.Helpers;
using MiniCallCenter.App.Wpf.Interface;
using Localization = MiniCallCenter.App.Wpf.Resource.Localization;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Input;
using Unit = System.Reactive.Unit;
using MiniCallCenter.App.Helpers;
using MiniCallCenter.App.Wpf.Model;
using Newtonsoft.Json;
using ObservableExtensions = System.ObservableExtensions;
using Plugin.Extension;
using MiniCallCenter.App.Wpf.Extension;

namespace MiniCallCenter.App.Wpf.ViewModel
{
    public class OrderViewModel : ReactiveObject, IRoutableViewModel
    {
        /// <summary>
        /// Enable signal for the remove-transfer command: add pushes true, and remove pushes false
        /// once TimeTransfer reaches exactly zero.
        /// </summary>
        private readonly ISubject<bool> _canExecute = new Subject<bool>();
        /// <summary>
        /// Owns the Model-copy subscription created in Initialize.
        /// </summary>
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly ICauseService _causeService;

        public OrderViewModel(IScreen screen, IOrderModel order)
        {
            Model = order;
            HostScreen = screen;
            // Used only by the confirm command, to look up the postponement cause when a transfer
            // is set.
            _causeService = ServiceProvider.Resolve<ICauseService>();
            // Must come after Model and HostScreen are assigned, because WhenAnyValue emits the
            // current Model at once and the command lambdas read HostScreen.
            Initialize();
        }

        [Reactive] public IOrderModel Model { get; set; }

        [Reactive] public IObservable<bool> CanCancelObservable { get; set; }
        [Reactive] public DeliveryOrderStatus Status { get; set; }

        [Reactive]
        public decimal OrderSum { get; set; }

        [Reactive]
        public string PaymentStatus { get; set; }

        [Reactive]
        public string DeliveryType { get; set; }

        [Reactive]
        public string DeliverySource { get; set; }

        [Reactive]
        public bool IsOwnDelivery { get; set; }

        [Reactive]
        public DateTime CreateTimeOrder { get; set; }

        [Reactive]
        public string DeliveryZone { get; set; }

        [Reactive]
        public string Comment { get; set; }

        [Reactive]
        public int OrderNumber { get; set; }

        [Reactive]
        public TimeSpan Duration { get; set; }

        [Reactive]
        public int StepTimeTransfer { get; set; }

        [Reactive]
        public Guid OrderId { get; set; }

        [Reactive]
        public ObservableCollection<OrderDishDto> DishList { get; set; }

        [Reactive]
        public TimeSpan TimeTransfer { get; set; }

        [Reactive]
        public DateTime ExpectedDeliverTime { get; set; }

        public ICommand NavigateToCauseCancelCommand => _navigateToCauseCancelCommand;

        public ICommand AddTimeTransferCommand => _addTimeTransfer;

        public ICommand RemoveTimeTransferCommand => _removeTimeTransfer;

        public ICommand ConfirmOrderCommand => _confirmOrder;
        /// <inheritdoc />

        public string UrlPathSegment { get; private set; }
        /// <inheritdoc />

        public IScreen HostScreen { get; }

        private ReactiveCommand<Unit, Unit> _addTimeTransfer;
        private ReactiveCommand<double, Unit> _confirmOrder;
        private ReactiveCommand<double, IRoutableViewModel> _navigateToCauseCancelCommand;
        private ReactiveCommand<Unit, Unit> _removeTimeTransfer;
        private void Initialize()
        {
            // The height parameter is passed on unchanged to the cancel screen or the change
            // message. The unpaid check reads Model.PaymentStatus, not the copied property.
            _navigateToCauseCancelCommand = ReactiveCommand.CreateFromObservable<double, IRoutableViewModel>(
                height =>
                {
                    if (CanCancel(Model.PaymentStatus))
                    {
                        // Announces the order id before navigating to the cancel-cause screen.
                        RxOrderHelper.NavigateOrder.OnNext(Model.OrderId);
                        return HostScreen.Router.Navigate.Execute(new CauseCancelViewModel(HostScreen, Model, height));
                    }
                    // A paid order cannot be cancelled here, so it is reported as HasProblem
                    // instead.
                    RxOrderHelper.ChangeOrder.OnNext(new OrderChange
                    {
                        Screen = HostScreen,
                        Type = OrderChangeTypeEnum.HasProblem,
                        OrderInfo = new OrderChangeInfo
                        {
                            OrderId = OrderId,
                            HeightControl = height
                        }
                    });

                    // Returns the router's current view model, taking only one value, so the
                    // command completes with a result without navigating.
                    return HostScreen.Router.CurrentViewModel.Take(1);
                });

            _addTimeTransfer = ReactiveCommand.Create(() =>
                {
                    // Adds one step of StepTimeTransfer through the ChangeTimeTransfer extension.
                    TimeTransfer = TimeTransfer.ChangeTimeTransfer(
                        StepTimeTransfer);
                    _canExecute.OnNext(true);
                }
            );

            _removeTimeTransfer = ReactiveCommand.Create(
                () =>
                {
                    // Subtracts one step. The remove command is disabled only on an exact match
                    // with zero, not when the value drops below zero.
                    TimeTransfer = TimeTransfer.ChangeTimeTransfer(
                        -StepTimeTransfer);
                    if (TimeTransfer == TimeSpan.Zero)
                        _canExecute.OnNext(false);
                },
                _canExecute);

            _confirmOrder = ReactiveCommand.Create<double>(
                height =>
                {
                    // Starts as a plain Confirm. A pending transfer below turns it into a cancel
                    // carrying a postponement cause.
                    var change = new OrderChange
                    {
                        Screen = HostScreen,
                        Type = OrderChangeTypeEnum.Confirm,
                        OrderInfo = new OrderChangeInfo
                        {
                            HeightControl = height,
                            OrderId = OrderId
                        }
                    };
                    if (TimeTransfer != TimeSpan.Zero)
                    {
                        var cause = _causeService.GetCancelCause(Localization.Widget.CausePostponementOfDeliveryTime);
                        // A virtual cause is sent as BackofficeCancel, and any other cause as
                        // Cancel.
                        change.Type = cause.IsVirtual ? OrderChangeTypeEnum.BackofficeCancel : OrderChangeTypeEnum.Cancel;
                        change.OrderInfo.CauseId = cause.Id;
                        // The comment holds the new delivery time as JSON. For example,
                        // ExpectedDeliverTime 12:00 plus a 30-minute TimeTransfer serializes Date
                        // as 12:30. Virtual causes get a fixed text prefix before the JSON.
                        change.OrderInfo.CauseComment = cause.IsVirtual
                            ? "Перенос " + JsonConvert.SerializeObject(new { Date = ExpectedDeliverTime.Add(TimeTransfer) })
                            : JsonConvert.SerializeObject(new { Date = ExpectedDeliverTime.Add(TimeTransfer) });
                    }

                    RxOrderHelper.ChangeOrder.OnNext(change);
                });

            // Recomputes cancellability each time the copied PaymentStatus changes.
            CanCancelObservable = this.WhenAnyValue(x => x.PaymentStatus, CanCancel);

            // Null models are skipped, so the properties keep their last values.
            this.WhenAnyValue(x => x.Model)
                .Where(q => q != null)
                .Subscribe(
                    model =>
                    {
                        Comment = model.Comment;
                        CreateTimeOrder = model.CreateTimeOrder;
                        DeliverySource = model.DeliverySource;
                        DeliveryType = model.DeliveryType;
                        DeliveryZone = model.DeliveryZone;
                        DishList = model.DishList;
                        Duration = model.Duration;
                        ExpectedDeliverTime = model.ExpectedDeliverTime;
                        OrderId = model.OrderId;
                        OrderNumber = model.OrderNumber;
                        OrderSum = model.OrderSum;
                        PaymentStatus = model.PaymentStatus;
                        StepTimeTransfer = model.StepTimeTransfer;
                        Status = model.Status;
                        TimeTransfer = model.TimeTransfer;
                        IsOwnDelivery = model.IsOwnDelivery;
                    }).DisposeWith(_disposables);

            // The filter reads the current Model's OrderId for each incoming update.
            RxOrderHelper.UpdateOrderModel
                .Where(q => q.OrderId == Model.OrderId)
                .Subscribe(
                    order =>
                    {
                        // Assigning Model re-triggers the copy subscription above, which refreshes
                        // every copied property. Duration and Status are then assigned directly as
                        // well.
                        Model = order;
                        Duration = order.Duration;
                        Status = order.Status;
                    }
                );
        }

        private bool CanCancel(string paymentStatus)
        {
            // Returns true for any status other than the localized Paid text, compared ignoring
            // case. A null status also yields true.
            return !string.Equals(paymentStatus, Localization.Widget.Paid, System.StringComparison.OrdinalIgnoreCase);
        }

    }
}
