/*
 * Drives the orders widget, which shows a live sorted list of orders and a status that summarizes
 * their counts. The order service's change stream is sorted by ascending Duration, moved onto the
 * UI dispatcher and bound into OrderList, and items are disposed as they leave the stream.
 * Visibility follows the window helper's open-status stream and is also flipped by the widget
 * button command. Each count update from the order helper refreshes the counters and picks
 * OrdersStatus. All subscriptions are collected in one CompositeDisposable.
 */
using DynamicData;
using DynamicData.Binding;
using MiniCallCenter.App.Helpers;
using MiniCallCenter.App.Wpf.Helpers;
using MiniCallCenter.App.Wpf.Interface;
using MiniCallCenter.App.Wpf.Resource.Localization;
using Plugin.Extension;
using ReactiveUI;
using System.Reactive.Disposables;
using ReactiveUI.Fody.Helpers;
using System.Reactive.Linq;
using System.Windows.Input;
using System;
using MiniCallCenter.App.Wpf.Model;

namespace MiniCallCenter.App.Wpf.ViewModel
{
    public class WidgetViewModel : ReactiveObject, IRoutableViewModel
    {
        private readonly ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> _widgetButtonCommand;
        private readonly CompositeDisposable _disposable;
        [Reactive]
        public bool WidgetIsVisibility { get; set; }
        [Reactive]
        public int CountOrder { get; set; }
        [Reactive]
        public int DeliveryOrderCount { get; set; }
        [Reactive]
        public int NewOrdersCount { get; set; }
        [Reactive]
        public int PendingOrdersCount { get; set; }
        [Reactive]
        public int OverdueOrdersCount { get; set; }
        [Reactive]
        public DeliveryOrderStatus OrdersStatus { get; set; }
        [Reactive]
        public ObservableCollectionExtended<IOrderModel> OrderList { get; set; }
        
        public ICommand WidgetButtonCommand => _widgetButtonCommand;

        public WidgetViewModel(IScreen screen = null)
        {
            _disposable = new CompositeDisposable();
            OrderList = new ObservableCollectionExtended<IOrderModel>();

            HostScreen = screen;

            // ObserveOnDispatcher keeps changes to the bound collection on the UI thread.
            // DisposeMany disposes orders removed from the stream and any left when the
            // subscription ends.
            ServiceProvider.Resolve<IOrderService>().OrderListConnect().Sort(SortExpressionComparer<IOrderModel>.Ascending(t => t.Duration)
                , SortOptimisations.ComparesImmutableValuesOnly, 100)
                .ObserveOnDispatcher()
                .Bind(OrderList)
                .DisposeMany()
                .Subscribe()
                .DisposeWith(_disposable);
           
            // A button press and an open-status value both overwrite the same flag, so whichever
            // arrives last wins.
            RxWindowHelper.WidgetOpenStatus.Subscribe(s =>
            {
                WidgetIsVisibility = s;
            }).DisposeWith(_disposable);

            _widgetButtonCommand = ReactiveCommand.Create(() =>
            {
                WidgetIsVisibility = !WidgetIsVisibility;
                
            })
                .DisposeWith(_disposable);


            RxOrderHelper.CountOrder
                .Subscribe(GetCountOrders)
                .DisposeWith(_disposable);

        }

        private void GetCountOrders(OrderCountInfo countInfo)
        {
            // Общий счетчик
            CountOrder = countInfo.AllOrderCount;

            // Both counters receive the same total.
            DeliveryOrderCount = countInfo.AllOrderCount;
            NewOrdersCount = countInfo.NewOrdersCount;
            PendingOrdersCount = countInfo.PendingOrdersCount;
            OverdueOrdersCount = countInfo.OverdueOrdersCount;

            // Status priority is Overdue, then Pending, then New. Each branch assigns only when
            // the status changes, so no redundant change notification is raised.
            if (OverdueOrdersCount > 0)
            {
                if (OrdersStatus != DeliveryOrderStatus.Overdue)
                    OrdersStatus = DeliveryOrderStatus.Overdue;
                return;
            }

            if (PendingOrdersCount > 0)
            {
                if (OrdersStatus != DeliveryOrderStatus.Pending)
                    OrdersStatus = DeliveryOrderStatus.Pending;
                return;
            }

            // With no overdue or pending orders, New is set when new orders exist or the total is
            // zero. Otherwise the previous status stays, e.g. for a total of 3 with 0 new, 0
            // pending and 0 overdue.
            if ((NewOrdersCount > 0 || CountOrder == 0) && OrdersStatus != DeliveryOrderStatus.New)
            {
                OrdersStatus = DeliveryOrderStatus.New;
            }
        }

        /// <summary>
        /// Routing segment and host screen for ReactiveUI navigation; HostScreen is null when the
        /// view model is constructed without a screen.
        /// </summary>
        public string UrlPathSegment => "ListOrders";

        public IScreen HostScreen { get; }
    }
}
