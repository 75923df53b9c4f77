/*
 * Contract for one order waiting for confirmation as the widget lists it. Most members are
 * read-only order data; only the widget Status and Duration can be set, and other code updates
 * them on the same object.
 */
using System;
using System.Collections.ObjectModel;
using MiniCallCenter.App.Wpf.Helpers;
using MiniCallCenter.App.Wpf.Model;

namespace MiniCallCenter.App.Wpf.Interface
{
    /// <summary>
    /// Заказ в списке виджета
    /// </summary>
    public interface IOrderModel
    {
        /// <summary>
        /// ChangeOrderStatus sets Pending when ExpectedDeliverTime is no more than the given
        /// minutes after now, else New; for example, 10 minutes left with a 15-minute setting gives
        /// Pending.
        /// </summary>
        DeliveryOrderStatus Status { get; set; }
        decimal OrderSum { get; }
        string PaymentStatus { get; }
        string DeliveryType { get; }
        string DeliverySource { get; }
        bool IsOwnDelivery { get; }
        DateTime CreateTimeOrder { get; }
        string DeliveryZone { get; }
        string Comment { get; }
        int OrderNumber { get; }
        TimeSpan Duration { get; set; }
        int StepTimeTransfer { get; }
        Guid OrderId { get; }
        ObservableCollection<OrderDishDto> DishList { get; }
        TimeSpan TimeTransfer { get; }
        DateTime ExpectedDeliverTime { get; }
    }
}
