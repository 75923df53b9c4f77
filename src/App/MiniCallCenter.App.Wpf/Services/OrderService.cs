/*
 * Keeps a live, keyed list of delivery orders for the widget and acts on user commands against
 * them. Start seeds the list from the operation service, then keeps it current from three sources:
 * platform delivery-order notifications, user commands arriving on RxOrderHelper.ChangeOrder, and
 * a 20-second timer that counts down each order's remaining time and moves its status. Commands
 * are routed through a dictionary to Confirm, Cancel, SetProblem or ToSettingInfo. Each of these
 * starts an animation on the UI dispatcher, runs the platform call on a background scheduler and
 * drops the order from the list about ten seconds later. After every change, the totals per status
 * are pushed to RxOrderHelper.CountOrder.
 */
using DynamicData;
using MiniCallCenter.App.Helpers;
using MiniCallCenter.App.Wpf.Extension;
using MiniCallCenter.App.Wpf.Helpers;
using MiniCallCenter.App.Wpf.Interface;
using MiniCallCenter.App.Wpf.Model;
using MiniCallCenter.App.Wpf.Resource.Localization;
using MiniCallCenter.App.Wpf.ViewModel;
using ReactiveUI;
using Resto.Front.Api;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.Extensions;
using Resto.Front.Api.UI;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace MiniCallCenter.App.Wpf.Services
{
    public class OrderService : IOrderService, IDisposable
    {
        /// <summary>
        /// Shared signature for every command handler so they can be stored in _changeOrders and
        /// called with the screen that raised the command.
        /// </summary>
        private delegate void changeOrder(IScreen screen, OrderChangeInfo changeInfo);

        readonly IOperationService _operationService;
        readonly IConfigurationService _configurationService;
        readonly ILogger _logger;

        private bool _disposedValue;
        /// <summary>
        /// Maps each command type to its handler; Cancel and BackofficeCancel share one handler,
        /// and any type not listed here is ignored by ChangeOrder.
        /// </summary>
        private readonly Dictionary<OrderChangeTypeEnum, changeOrder> _changeOrders;
        /// <summary>
        /// Orders keyed by OrderId, so AddOrUpdate with an existing id replaces that entry instead
        /// of adding a second one.
        /// </summary>
        private readonly SourceCache<IOrderModel, Guid> _orders = new SourceCache<IOrderModel, Guid>((order) => order.OrderId);
        /// <summary>
        /// Holds the subscriptions made in Initialize; Stop disposes them all at once.
        /// </summary>
        private readonly CompositeDisposable _disposable = new CompositeDisposable();

        public OrderService(IOperationService operationService, ILogger logger, IConfigurationService configurationService)
        {
            _changeOrders = new Dictionary<OrderChangeTypeEnum, changeOrder>()
            {
                { OrderChangeTypeEnum.Confirm, Confirm },
                { OrderChangeTypeEnum.Cancel, Cancel },
                { OrderChangeTypeEnum.ToSettingInfo, ToSettingInfo },
                { OrderChangeTypeEnum.HasProblem, SetProblem },
                { OrderChangeTypeEnum.BackofficeCancel, Cancel }
            };
            _operationService = operationService;
            _logger = logger;
            _configurationService = configurationService;
        }

        private void SetProblem(IScreen screen, OrderChangeInfo changeinfo)
        {
            // The lookup runs synchronously, so an unknown id throws to the caller before any
            // animation or background work is started.
            var order = _orders.Items.FirstOrDefault(q => q.OrderId.Equals(changeinfo.OrderId)) ??
                throw new ArgumentNullException("order", $"Could not find order [id: {changeinfo.OrderId}] from widget list");

            // With every cafe session closed, only an error message is shown; the order stays in
            // the list and no counts are sent.
            if (PluginContext.Operations.IsAllCafeSessionsClosed())
            {
                PluginContext.Operations.AddErrorMessage("Не удалось отменить заказ. Необходимо открыть кассовую смену", "MiniCallCenter", TimeSpan.FromMinutes(2));
                return;
            }
            else
            {
                // Navigation must run on the WPF dispatcher, so the background task marshals it
                // there; when Application.Current is null it is skipped.
                Observable.Start(() =>
                {
                    Application.Current?.Dispatcher.Invoke(() => { screen.Router.Navigate.Execute(new WarningAnimationViewModel(screen, order.OrderNumber, changeinfo.HeightControl)).Subscribe(); });
                });

                Observable.Start(() =>
                {
                    try
                    {
                        // The order is read again after the problem flag is changed, so the
                        // comment is applied to its current state.
                        var problemOrder = PluginContext.Operations.GetDeliveryOrderById(order.OrderId)
                            ?? throw new ArgumentNullException("problemOrder", $"Failed to get order #{order.OrderNumber}");
                        PluginContext.Operations.ChangeDeliveryProblemStatus(true, problemOrder, PluginContext.Credentials);

                        problemOrder = PluginContext.Operations.GetDeliveryOrderById(order.OrderId);
                        PluginContext.Operations.ChangeDeliveryProblemComment(Widget.DeliveryProblemComment, problemOrder, PluginContext.Credentials);
                        PluginContext.Logger.Information("order {OrderNumber} set as problem, cause he have processed payments", order.OrderNumber);
                    }
                    catch (ArgumentNullException exn)
                    {
                        PluginContext.Logger.Error(exn.Message);
                    }
                    catch (Exception ex)
                    {
                        PluginContext.Logger.Error(ex, "Error while setting order as problem: {ExMessage}", ex.Message);
                    }
                });

                // Removal runs in parallel with the platform call and does not wait for it, so the
                // order leaves the list after ten seconds even if marking it failed.
                Observable.Start(() =>
                {
                    Thread.Sleep(TimeSpan.FromSeconds(10));
                    _orders.Remove(order);
                });
            }
            // These counts still include the order, because its removal is delayed.
            SendCountInfo();
        }

        private void ToSettingInfo(IScreen screen, OrderChangeInfo changeinfo)
        {
            // Publishes the order id before navigating, so that whatever listens on NavigateOrder
            // already knows which order the settings screen belongs to.
            Application.Current?.Dispatcher.Invoke(() =>
            {
                RxOrderHelper.NavigateOrder.OnNext(changeinfo.OrderId);
                screen.Router.Navigate.Execute(new DocumentationLinkViewModel(screen, changeinfo.HeightControl)).Subscribe();
            });
        }

        private void Cancel(IScreen screen, OrderChangeInfo changeinfo)
        {
            var order = _orders.Items.FirstOrDefault(q => q.OrderId.Equals(changeinfo.OrderId)) ??
                throw new ArgumentNullException("order", $"Could not find order [id: {changeinfo.OrderId}] from widget list");

            if (PluginContext.Operations.IsAllCafeSessionsClosed())
            {
                PluginContext.Operations.AddErrorMessage("Не удалось отменить заказ. Необходимо открыть кассовую смену", "MiniCallCenter", TimeSpan.FromMinutes(2));
                return;
            }
            else
            {
                Observable.Start(() =>
                {
                    Application.Current?.Dispatcher.Invoke(() =>
                    {
                        screen.Router.Navigate.Execute(new CancelAnimationViewModel(screen, order.OrderNumber, changeinfo.HeightControl)).Subscribe();
                    });
                });

                Observable.Start(() =>
                {
                    try
                    {
                        var toCancelOrder = PluginContext.Operations.GetDeliveryOrderById(order.OrderId)
                            ?? throw new ArgumentNullException("toCancelOrder", $"Failed to get order #{order.OrderNumber}");

                        // A missing cause throws ArgumentException, not ArgumentNullException, so
                        // it falls through to the general catch and the user sees an error
                        // message.
                        var cause = PluginContext.Operations.GetDeliveryCancelCauseById(changeinfo.CauseId)
                            ?? throw new ArgumentException($"Failed to get cancellation reason for order #{order.OrderNumber}", "cause");

                        if (string.IsNullOrEmpty(changeinfo.CauseComment))
                            changeinfo.CauseComment = "unknown cause comment";

                        // Items that were already printed and not yet deleted must be removed
                        // before the order can be cancelled; unprinted items are left to the
                        // cancel call.
                        var orderItems = toCancelOrder.Items.Where(q => q.PrintTime.HasValue && !q.Deleted).ToList();

                        if (orderItems.Count > 0)
                        {
                            var editSession = PluginContext.Operations.CreateEditSession();
                            // Takes the last active removal type that has no write-off; if there
                            // is none, Last throws and the general catch reports the failure.
                            var rt = PluginContext.Operations.GetActiveRemovalTypes().Last(rt => rt.WriteoffType.Equals(WriteoffType.None));
                            editSession.DeletePrintedOrderItems(changeinfo.CauseComment, WriteoffOptions.WithoutWriteoff(rt), toCancelOrder, orderItems);

                            PluginContext.Operations.SubmitChanges(PluginContext.Credentials, editSession);

                            // Reloads the order after the edit session is submitted so the cancel
                            // call receives the version without the deleted items.
                            toCancelOrder = PluginContext.Operations.GetDeliveryOrderById(order.OrderId);
                        }

                        PluginContext.Operations.CancelNewDelivery(PluginContext.Credentials, toCancelOrder, cause, changeinfo.CauseComment);
                        PluginContext.Logger.Information("order {OrderNumber} is cancel, cause: {Name}, detail: {CancelCauseComment}", order.OrderNumber, cause.Name, changeinfo.CauseComment);
                    }
                    catch (ConstraintViolationException ex)
                    {
                        PluginContext.Logger.Error(ex, "Error canceling order {Order}", order.OrderNumber);
                    }
                    catch (CannotCancelNotNewDeliveryException ex)
                    {
                        PluginContext.Logger.Error(ex, "Error canceling order {Order}", order.OrderNumber);
                    }
                    catch (CannotUseInactiveEntityException)
                    {
                        // An inactive entity, such as the chosen cause, sends the user to the
                        // settings information screen instead of logging.
                        ToSettingInfo(screen, changeinfo);
                    }
                    catch (ArgumentNullException ex)
                    {
                        PluginContext.Logger.Error(ex.Message);
                    }
                    catch (Exception ex)
                    {
                        PluginContext.Operations.AddErrorMessage(string.Format("Error canceling order: {0}", order.OrderNumber), "MiniCallCenter");
                        PluginContext.Logger.Error(ex, "Error canceling order: {ExMessage}", ex.Message);
                    }
                });

                Observable.Start(() =>
                {
                    Thread.Sleep(TimeSpan.FromSeconds(10));
                    _orders.Remove(order);
                });
            }
            SendCountInfo();
        }

        private void Confirm(IScreen screen, OrderChangeInfo changeinfo)
        {
            var order = _orders.Items.FirstOrDefault(q => q.OrderId.Equals(changeinfo.OrderId)) ??
                throw new ArgumentNullException("order", $"Could not find order [id: {changeinfo.OrderId}] from widget list");

            Observable.Start(() =>
            {
                Application.Current?.Dispatcher.Invoke(() =>
                {
                    screen.Router.Navigate.Execute(new AcceptAnimationViewModel(screen, order.OrderNumber, changeinfo.HeightControl)).Subscribe();
                });
            });

            // The result is kept so that removal can wait for it; if confirmation throws, the
            // exception is rethrown to that waiter.
            var confirmed = Observable.Start(() =>
            {
                try
                {
                    var deliveryOrder = PluginContext.Operations.GetDeliveryOrderById(changeinfo.OrderId)
                        ?? throw new ArgumentNullException($"Could not find order #{changeinfo.OrderId}");

                    var editSession = PluginContext.Operations.CreateEditSession();

                    editSession.ChangeDeliveryConfirmTime(DateTime.Now, deliveryOrder);
                    PluginContext.Operations.SubmitChanges(PluginContext.Credentials, editSession);
                    PluginContext.Operations.PrintOrderItems(PluginContext.Credentials, deliveryOrder, deliveryOrder.GetOrderCookingItems());
                }
                catch (Exception ex)
                {
                    PluginContext.Logger.Warning(ex, "Failed while sending order to kitchen : {ExMessage}", ex.Message);
                    throw;
                }
            });

            Observable.Start(() =>
            {
                Thread.Sleep(TimeSpan.FromSeconds(10));
                // Wait rethrows any failure from the confirmation, which ends this task before the
                // removal, so a failed confirm leaves the order in the list.
                confirmed.Wait();
                _orders.Remove(order);
            });

            SendCountInfo();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Subscribers first get the current contents as one change set, then every later add,
        /// update and remove.
        /// </summary>
        public IObservable<IChangeSet<IOrderModel, Guid>> OrderListConnect() => _orders.Connect();

        public void Start() => Initialize();

        /// <summary>
        /// Clears the list, which subscribers see as removals, and ends the notification, command
        /// and timer subscriptions.
        /// </summary>
        public void Stop()
        {
            _orders.Clear();
            _disposable.Dispose();
        }

        private void Initialize()
        {
            // The initial load must happen before the notification subscription, so the Created
            // check in IikoDeliveryOrder can skip orders that are already loaded.
            _orders.AddOrUpdate(_operationService.GetDeliveryOrders(false).CastToListOrderWidget(_logger, _configurationService));
            RxOrderHelper.ChangeOrder.Subscribe(ChangeOrder).DisposeWith(_disposable);
            PluginContext.Notifications.DeliveryOrderChanged.Subscribe(IikoDeliveryOrder).DisposeWith(_disposable);
            // The timer period matches the 20 seconds taken off each order's Duration in
            // UpdateOrder.
            Observable.Interval(TimeSpan.FromSeconds(20), Scheduler.Default).Subscribe(_ => { UpdateOrder(); }).DisposeWith(_disposable);
        }

        private void UpdateOrder()
        {
            var now = DateTime.Now;

            // Overdue orders are frozen, and Pending orders expected on another day are skipped
            // below, so their countdown does not run.
            foreach (var item in _orders.Items.Where(q => q.Status != DeliveryOrderStatus.Overdue))
            {
                if ((item.Status == DeliveryOrderStatus.Pending) && (item.ExpectedDeliverTime.Date != now.Date))
                    continue;

                var previousStatus = item.Status;
                // Takes one tick off the remaining time and stops at zero; for example 00:00:30
                // becomes 00:00:10, and on the next tick -10 s is clamped to zero.
                item.Duration = item.Duration.Add(TimeSpan.FromSeconds(-20)) is TimeSpan result && result.Ticks > 0 ? result : TimeSpan.Zero;
                // Zero remaining time always means Overdue; otherwise the status comes from
                // ChangeOrderStatus with the configured minutes threshold.
                item.Status = item.Duration == TimeSpan.Zero ? DeliveryOrderStatus.Overdue : item.ChangeOrderStatus(_configurationService.GetPluginSettings().MinutesToChangeStatus, now).Status;
                // A sound plays only when the status has actually changed on this tick and sound
                // is enabled, so each transition is heard once.
                if (item.Status != previousStatus && _configurationService.GetPluginSettings().IsEnableSoundNotification)
                {
                    if (item.Status == DeliveryOrderStatus.Pending) SoundNotificationHelper.Pending();
                    if (item.Status == DeliveryOrderStatus.Overdue) SoundNotificationHelper.Overdue();
                }
                // The same item is written back so that list subscribers receive an update, and
                // UpdateOrderModel is notified separately.
                _orders.AddOrUpdate(item);
                RxOrderHelper.UpdateOrderModel.OnNext(item);
            }
            SendCountInfo();
        }

        private void IikoDeliveryOrder(EntityChangedEventArgs<IDeliveryOrder> eventArgs)
        {
            // Created events for ids already in the list are ignored, which avoids duplicates
            // after the initial load.
            if (eventArgs.EventType.Equals(EntityEventType.Created) && !_orders.Items.Any(q => q.OrderId.Equals(eventArgs.Entity.Id)))
            {
                var settings = _configurationService.GetPluginSettings();
                _orders.AddOrUpdate(eventArgs.Entity.CastToOrderWidget(settings));
                if (settings.IsEnableSoundNotification) SoundNotificationHelper.New();
                SendCountInfo();
            }

            // Updates are applied only to orders still in the list, so an order removed after a
            // command does not come back.
            if (eventArgs.EventType.Equals(EntityEventType.Updated) && _orders.Items.Any(q => q.OrderId.Equals(eventArgs.Entity.Id)))
            {
                _orders.AddOrUpdate(eventArgs.Entity.CastToOrderWidget(_configurationService.GetPluginSettings()));
                SendCountInfo();
            }
        }

        private void SendCountInfo()
        {
            // AllOrderCount counts every order, so it can be larger than the sum of the three
            // status counts when other statuses are present.
            RxOrderHelper.CountOrder.OnNext(
                new()
                {
                    AllOrderCount = _orders.Count,
                    NewOrdersCount = _orders.Items.Where(q => q.Status == DeliveryOrderStatus.New).ToList().Count,
                    PendingOrdersCount = _orders.Items.Where(q => q.Status == DeliveryOrderStatus.Pending).ToList().Count,
                    OverdueOrdersCount = _orders.Items.Where(q => q.Status == DeliveryOrderStatus.Overdue).ToList().Count
                });
        }

        private void ChangeOrder(OrderChange change)
        {
            // Command types with no handler are dropped silently.
            if (_changeOrders.ContainsKey(change.Type)) _changeOrders[change.Type].Invoke(change.Screen, change.OrderInfo);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // Only the order cache is released here; the subscriptions are ended by Stop.
                    _orders.Dispose();
                }

                _disposedValue = true;
            }
        }

        ~OrderService()
        {
            Dispose(false);
        }
    }
}
