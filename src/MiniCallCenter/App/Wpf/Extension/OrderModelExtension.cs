using System;
using MiniCallCenter.App.Wpf.Helpers;
using MiniCallCenter.App.Wpf.Interface;

namespace MiniCallCenter.App.Wpf.Extension
{
    /// <summary>
    /// Расширения для IOrderModel.
    /// </summary>
    public static class OrderModelExtension
    {
        /// <summary>
        /// Статус заказа: ожидающий, когда до его времени осталось не больше заданных минут, иначе новый.
        /// </summary>
        /// <param name="order">Заказ.</param>
        /// <param name="minutesToChangeStatus">Минуты до изменения статуса.</param>
        /// <param name="now">Текущее время.</param>
        /// <returns>Тот же заказ.</returns>
        public static IOrderModel ChangeOrderStatus(this IOrderModel order, int minutesToChangeStatus, DateTime now)
        {
            order.Status = order.ExpectedDeliverTime - now <= TimeSpan.FromMinutes(minutesToChangeStatus)
                ? DeliveryOrderStatus.Pending
                : DeliveryOrderStatus.New;
            return order;
        }
    }
}
