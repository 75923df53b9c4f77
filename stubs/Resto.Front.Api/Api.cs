// Stand-in for iikoFront's API, Resto.Front.Api (not served here): the types and members that the plug-in calls,
// in the form it calls them.
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Data.View;
using Resto.Front.Api.UI;

namespace Resto.Front.Api
{
    /// <summary>
    /// What the host hands the plug-in; iikoFront fills it before it creates the plug-in.
    /// </summary>
    public static class PluginContext
    {
        public static IOperationService Operations { get; set; }
        public static INotificationService Notifications { get; set; }
        public static IPluginIntegrationService Integration { get; set; }
    }

    public interface IFrontPlugin : IDisposable
    {
    }

    public interface IOperationService
    {
        ICredentials GetCredentials();
        ITerminal GetHostTerminal();
        IRestaurant GetHostRestaurant();
        ICafeSession GetCafeSession();
        IReadOnlyList<IDeliveryOrder> GetDeliveryOrders(bool includeDeleted);
        IDeliveryOrder GetDeliveryOrderById(Guid id);
        IReadOnlyList<IDeliveryCancelCause> GetDeliveryCancelCauses();
        IDeliveryCancelCause GetDeliveryCancelCauseById(Guid id);
        IReadOnlyList<IRemovalType> GetActiveRemovalTypes();
        IEditSession CreateEditSession();
        void SubmitChanges(ICredentials credentials, IEditSession editSession);
        void PrintOrderItems(ICredentials credentials, IDeliveryOrder order, IEnumerable<IOrderCookingItem> items);
        void CancelNewDelivery(ICredentials credentials, IDeliveryOrder order, IDeliveryCancelCause cause, string comment);
        void ChangeDeliveryProblemStatus(bool hasProblem, IDeliveryOrder order, ICredentials credentials);
        void ChangeDeliveryProblemComment(string comment, IDeliveryOrder order, ICredentials credentials);
        void AddErrorMessage(string message, string source, TimeSpan? timeout = null);
        void AddWarningMessage(string message, string source, TimeSpan? timeout = null);
    }

    public interface IEditSession
    {
        void ChangeDeliveryConfirmTime(DateTime? confirmTime, IDeliveryOrder order);
        void DeletePrintedOrderItems(string comment, WriteoffOptions options, IDeliveryOrder order, IEnumerable<IOrderRootItem> items);
    }

    public interface INotificationService
    {
        IObservable<EntityChangedEventArgs<IDeliveryOrder>> DeliveryOrderChanged { get; }
        IObservable<EntityChangedEventArgs<IDeliveryCancelCause>> DeliveryCancelCauseChanged { get; }
    }

    public interface IPluginIntegrationService
    {
        string GetConfigsDirectoryPath();
        IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager vm, IReceiptPrinter printer)> callback);
    }
}

namespace Resto.Front.Api.Extensions
{
    public static class OperationServiceExtensions
    {
        public static bool IsAllCafeSessionsClosed(this IOperationService operations) =>
            operations.GetCafeSession() is not { IsClosed: false };
    }
}

namespace Resto.Front.Api.Exceptions
{
    public class ConstraintViolationException : Exception
    {
        public ConstraintViolationException(string message) : base(message) { }
    }

    public class CannotCancelNotNewDeliveryException : Exception
    {
        public CannotCancelNotNewDeliveryException(string message) : base(message) { }
    }

    public class CannotUseInactiveEntityException : Exception
    {
        public CannotUseInactiveEntityException(string message) : base(message) { }
    }
}

namespace Resto.Front.Api.Data.Security
{
    public interface ICredentials
    {
    }
}

namespace Resto.Front.Api.Data.Common
{
    public enum EntityEventType { Created, Updated, Removed }

    public class EntityChangedEventArgs<T>
    {
        public EntityChangedEventArgs(EntityEventType eventType, T entity)
        {
            EventType = eventType;
            Entity = entity;
        }

        public EntityEventType EventType { get; }
        public T Entity { get; }
    }

    public interface ICafeSession
    {
        bool IsClosed { get; }
    }
}

namespace Resto.Front.Api.Data.Organization
{
    public interface ITerminal
    {
        Guid Id { get; }
    }

    public interface IRestaurant
    {
        Guid Id { get; }
    }
}

namespace Resto.Front.Api.Data.Brd
{
    public interface IDeliveryCancelCause
    {
        Guid Id { get; }
        string Name { get; }
    }
}

namespace Resto.Front.Api.Data.Payments
{
    public enum PaymentStatus { UNPAID, PAID, STORNED }

    public interface IPaymentItem
    {
        PaymentStatus Status { get; }
    }
}

namespace Resto.Front.Api.Data.Orders
{
    public enum OrderStatus { NOT_APPROVED, APPROVED, BILLED, CLOSED, DELETED }

    public enum OrderItemStatus { NOT_ADDED_TO_SEND, NOT_SENT, COOKING_STARTED, COOKING_COMPLETED, SERVED }

    public enum OrderServiceTypes { COMMON, DELIVERY_BY_CLIENT, COURIER_DELIVERY }

    public enum WriteoffType { None, Cafe, Waiter, User }

    public interface IOrderType
    {
        OrderServiceTypes OrderServiceType { get; }
    }

    public interface IProduct
    {
        string Name { get; }
        string MeasuringUnitName { get; }
    }

    public interface IOrderRootItem
    {
        Guid Id { get; }
        OrderItemStatus Status { get; }
        DateTime? PrintTime { get; }
        bool Deleted { get; }
    }

    public interface IOrderCookingItem : IOrderRootItem
    {
        decimal Amount { get; }
    }

    public interface IOrderModifierItem
    {
        IProduct Product { get; }
    }

    public interface IOrderProductItem : IOrderCookingItem
    {
        IProduct Product { get; }
        decimal Cost { get; }
        IReadOnlyList<IOrderModifierItem> AssignedModifiers { get; }
    }

    public interface IOrderCompoundItemComponent
    {
        IProduct Product { get; }
        decimal Cost { get; }
    }

    public interface IOrderCompoundItem : IOrderCookingItem
    {
        IOrderCompoundItemComponent PrimaryComponent { get; }
        IReadOnlyList<IOrderModifierItem> CommonModifiers { get; }
    }

    public interface IDeliveryOrder
    {
        Guid Id { get; }
        int Number { get; }
        OrderStatus Status { get; }
        IOrderType OrderType { get; }
        string OriginName { get; }
        string Comment { get; }
        decimal ResultSum { get; }
        DateTime CreateTime { get; }
        DateTime ExpectedDeliverTime { get; }
        IReadOnlyList<IPaymentItem> Payments { get; }
        IReadOnlyList<IOrderRootItem> Items { get; }
    }

    public interface IRemovalType
    {
        WriteoffType WriteoffType { get; }
    }

    public class WriteoffOptions
    {
        private WriteoffOptions(IRemovalType removalType) => RemovalType = removalType;

        public IRemovalType RemovalType { get; }

        public static WriteoffOptions WithoutWriteoff(IRemovalType removalType) => new(removalType);
    }
}

namespace Resto.Front.Api.Data.View
{
    public enum InputDialogTypes { Numbers, Text }

    public interface IInputDialogResult
    {
    }

    public class NumberInputDialogResult : IInputDialogResult
    {
        public NumberInputDialogResult(int number) => Number = number;

        public int Number { get; }
    }
}

namespace Resto.Front.Api.UI
{
    public interface IViewManager
    {
        IInputDialogResult ShowInputDialog(string title, InputDialogTypes type, int? initialValue);
        string ShowKeyboard(string title, string initialText);
    }

    public interface IReceiptPrinter
    {
    }
}
