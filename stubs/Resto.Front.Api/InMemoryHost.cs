// Stand-in for iikoFront itself: a plain in-memory host that does the host's part on its own state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.UI;

namespace Resto.Front.Api.InMemory
{
    public class InMemoryHost : IOperationService, INotificationService, IPluginIntegrationService
    {
        private readonly Subject<EntityChangedEventArgs<IDeliveryOrder>> _orderChanged = new();
        private readonly Subject<EntityChangedEventArgs<IDeliveryCancelCause>> _causeChanged = new();
        private readonly Entity _terminal = new(), _restaurant = new();
        private readonly ICredentials _credentials = new Credentials();
        private readonly string _configsDirectory;

        public InMemoryHost(string configsDirectory) => _configsDirectory = configsDirectory;

        public List<DeliveryOrder> Orders { get; } = new();
        public List<DeliveryCancelCause> Causes { get; } = new();
        public List<RemovalType> RemovalTypes { get; } = new() { new RemovalType(WriteoffType.None) };
        public bool IsCashSessionOpen { get; set; } = true;
        public List<string> Messages { get; } = new();
        public List<string> PluginsMenu { get; } = new();

        /// <summary>Fills iikoFront's PluginContext with this host, as iikoFront does before it creates a plug-in.</summary>
        public void FillPluginContext()
        {
            PluginContext.Operations = this;
            PluginContext.Notifications = this;
            PluginContext.Integration = this;
        }

        public DeliveryOrder AddDeliveryOrder(DeliveryOrder order)
        {
            lock (Orders)
                Orders.Add(order);
            _orderChanged.OnNext(new EntityChangedEventArgs<IDeliveryOrder>(EntityEventType.Created, order));
            return order;
        }

        public void ChangeDeliveryOrder(DeliveryOrder order, Action<DeliveryOrder> change)
        {
            change(order);
            _orderChanged.OnNext(new EntityChangedEventArgs<IDeliveryOrder>(EntityEventType.Updated, order));
        }

        public DeliveryCancelCause AddCancelCause(string name, bool isActive = true)
        {
            var cause = new DeliveryCancelCause { Name = name, IsActive = isActive };
            Causes.Add(cause);
            _causeChanged.OnNext(new EntityChangedEventArgs<IDeliveryCancelCause>(EntityEventType.Created, cause));
            return cause;
        }

        public IObservable<EntityChangedEventArgs<IDeliveryOrder>> DeliveryOrderChanged => _orderChanged;
        public IObservable<EntityChangedEventArgs<IDeliveryCancelCause>> DeliveryCancelCauseChanged => _causeChanged;

        public string GetConfigsDirectoryPath() => _configsDirectory;

        /// <summary>
        /// The callback argument is ignored and only the caption is recorded, so a test can never
        /// press this button. iikoFront shows the button in the plug-ins menu and runs the callback
        /// when it is pressed. Disposing the result removes the first entry with that caption.
        /// </summary>
        public IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager vm, IReceiptPrinter printer)> callback)
        {
            PluginsMenu.Add(caption);
            return Disposable.Create(() => PluginsMenu.Remove(caption));
        }

        public ICredentials GetCredentials() => _credentials;
        public ITerminal GetHostTerminal() => _terminal;
        public IRestaurant GetHostRestaurant() => _restaurant;
        public ICafeSession GetCafeSession() => new CafeSession { IsClosed = !IsCashSessionOpen };

        public IReadOnlyList<IDeliveryOrder> GetDeliveryOrders(bool includeDeleted)
        {
            lock (Orders)
                return Orders.Where(o => includeDeleted || o.Status != OrderStatus.DELETED).ToList();
        }

        public IDeliveryOrder GetDeliveryOrderById(Guid id)
        {
            lock (Orders)
                return Orders.FirstOrDefault(o => o.Id == id);
        }

        public IReadOnlyList<IDeliveryCancelCause> GetDeliveryCancelCauses() => Causes.ToList();
        public IDeliveryCancelCause GetDeliveryCancelCauseById(Guid id) => Causes.FirstOrDefault(c => c.Id == id);
        public IReadOnlyList<IRemovalType> GetActiveRemovalTypes() => RemovalTypes.ToList();
        public IEditSession CreateEditSession() => new EditSession();

        public void SubmitChanges(ICredentials credentials, IEditSession editSession)
        {
            CheckCredentials(credentials);
            foreach (var (order, change) in ((EditSession)editSession).Changes)
                ChangeDeliveryOrder(order, change);
        }

        /// <summary>
        /// Nothing goes to a printer. The chosen items only get PrintTime set to now and
        /// COOKING_STARTED, and the order change is published. iikoFront sends the items to the
        /// kitchen.
        /// </summary>
        public void PrintOrderItems(ICredentials credentials, IDeliveryOrder order, IEnumerable<IOrderCookingItem> items)
        {
            CheckCredentials(credentials);
            var ids = items.Select(i => i.Id).ToList();
            ChangeDeliveryOrder((DeliveryOrder)order, o => o.Items.Where(i => ids.Contains(i.Id)).ToList().ForEach(item =>
            {
                item.PrintTime = DateTime.Now;
                item.Status = OrderItemStatus.COOKING_STARTED;
            }));
        }

        public void CancelNewDelivery(ICredentials credentials, IDeliveryOrder order, IDeliveryCancelCause cause, string comment)
        {
            CheckCredentials(credentials);
            var delivery = (DeliveryOrder)order;
            if (!((DeliveryCancelCause)cause).IsActive)
                throw new CannotUseInactiveEntityException($"Cancel cause '{cause.Name}' is not active");
            if (delivery.Status == OrderStatus.DELETED || delivery.ConfirmTime != null)
                throw new CannotCancelNotNewDeliveryException($"Delivery #{delivery.Number} is not new");
            if (delivery.Items.Any(i => i.PrintTime != null && !i.Deleted))
                throw new ConstraintViolationException($"Delivery #{delivery.Number} has printed items");

            ChangeDeliveryOrder(delivery, o =>
            {
                o.Status = OrderStatus.DELETED;
                o.CancelCause = cause;
                o.CancelComment = comment;
            });
        }

        public void ChangeDeliveryProblemStatus(bool hasProblem, IDeliveryOrder order, ICredentials credentials)
        {
            CheckCredentials(credentials);
            ChangeDeliveryOrder((DeliveryOrder)order, o => o.HasProblem = hasProblem);
        }

        public void ChangeDeliveryProblemComment(string comment, IDeliveryOrder order, ICredentials credentials)
        {
            CheckCredentials(credentials);
            ChangeDeliveryOrder((DeliveryOrder)order, o => o.ProblemComment = comment);
        }

        /// <summary>
        /// Messages are only appended to Messages with the source prefixed, and the timeout is
        /// ignored. iikoFront shows them on screen.
        /// </summary>
        public void AddErrorMessage(string message, string source, TimeSpan? timeout = null) => Messages.Add($"Error [{source}]: {message}");

        public void AddWarningMessage(string message, string source, TimeSpan? timeout = null) => Messages.Add($"Warning [{source}]: {message}");

        private void CheckCredentials(ICredentials credentials)
        {
            if (credentials != _credentials)
                throw new ConstraintViolationException("Unknown credentials");
        }

        private class EditSession : IEditSession
        {
            public List<(DeliveryOrder, Action<DeliveryOrder>)> Changes { get; } = new();

            public void ChangeDeliveryConfirmTime(DateTime? confirmTime, IDeliveryOrder order) =>
                Changes.Add(((DeliveryOrder)order, o => o.ConfirmTime = confirmTime));

            public void DeletePrintedOrderItems(string comment, WriteoffOptions options, IDeliveryOrder order, IEnumerable<IOrderRootItem> items)
            {
                var ids = items.Select(i => i.Id).ToList();
                Changes.Add(((DeliveryOrder)order, o => o.Items.Where(i => ids.Contains(i.Id)).ToList().ForEach(i => i.Deleted = true)));
            }
        }

        private class Entity : ITerminal, IRestaurant
        {
            public Guid Id { get; } = Guid.NewGuid();
        }

        private class Credentials : ICredentials
        {
        }

        private class CafeSession : ICafeSession
        {
            public bool IsClosed { get; set; }
        }
    }

    public class DeliveryOrder : IDeliveryOrder
    {
        public Guid Id { get; } = Guid.NewGuid();
        public int Number { get; set; }
        public OrderStatus Status { get; set; } = OrderStatus.NOT_APPROVED;
        public OrderServiceTypes OrderServiceType { get; set; } = OrderServiceTypes.COURIER_DELIVERY;
        public string OriginName { get; set; }
        public string Comment { get; set; }
        public DateTime CreateTime { get; set; } = DateTime.Now;
        public DateTime ExpectedDeliverTime { get; set; }
        public List<PaymentStatus> Payments { get; } = new();
        public List<ProductItem> Items { get; } = new();
        public DateTime? ConfirmTime { get; set; }
        public IDeliveryCancelCause CancelCause { get; set; }
        public string CancelComment { get; set; }
        public bool HasProblem { get; set; }
        public string ProblemComment { get; set; }

        public decimal ResultSum => Items.Where(i => !i.Deleted).Sum(i => i.Cost);
        IOrderType IDeliveryOrder.OrderType => new OrderType(OrderServiceType);
        IReadOnlyList<IPaymentItem> IDeliveryOrder.Payments => Payments.Select(p => new Payment(p)).ToList();
        IReadOnlyList<IOrderRootItem> IDeliveryOrder.Items => Items;

        private record OrderType(OrderServiceTypes OrderServiceType) : IOrderType;

        private record Payment(PaymentStatus Status) : IPaymentItem;
    }

    public class ProductItem : IOrderProductItem
    {
        public ProductItem(string name, decimal amount, decimal cost, params string[] modifiers)
        {
            Product = new ProductInfo(name, "порц");
            Amount = amount;
            Cost = cost;
            AssignedModifiers = modifiers.Select(m => (IOrderModifierItem)new Modifier(new ProductInfo(m, "порц"))).ToList();
        }

        public Guid Id { get; } = Guid.NewGuid();
        public IProduct Product { get; }
        public decimal Amount { get; }
        public decimal Cost { get; }
        public IReadOnlyList<IOrderModifierItem> AssignedModifiers { get; }
        public OrderItemStatus Status { get; set; } = OrderItemStatus.NOT_SENT;
        public DateTime? PrintTime { get; set; }
        public bool Deleted { get; set; }

        private record ProductInfo(string Name, string MeasuringUnitName) : IProduct;

        private record Modifier(IProduct Product) : IOrderModifierItem;
    }

    public class DeliveryCancelCause : IDeliveryCancelCause
    {
        public Guid Id { get; } = Guid.NewGuid();
        public string Name { get; set; }
        public bool IsActive { get; set; }
    }

    public record RemovalType(WriteoffType WriteoffType) : IRemovalType;
}

namespace System.Runtime.CompilerServices
{
    // lets net48 compile records
    internal static class IsExternalInit
    {
    }
}
