/*
 * Turns delivery orders from the Front API into order models for the widget. CastToListOrderWidget
 * keeps only orders that are not approved or approved, have at least one unpaid payment and have
 * at least one item that is not added to send or not sent. It converts each of them with
 * CastToOrderWidget, and an order whose conversion throws is logged and skipped. CastToOrderWidget
 * fills the model from the order and the plugin settings, using the private helpers for dishes,
 * payment label, delivery type and source icon path. It then derives the remaining time and
 * display status from the expected delivery time compared with the current local time.
 * GetOrderCookingItems separately picks the cooking items out of an order's items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DynamicData;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Payments;
using Serilog;
using MiniCallCenter.App.Wpf.Helpers;
using MiniCallCenter.App.Wpf.Interface;
using MiniCallCenter.App.Wpf.Model;
using MiniCallCenter.App.Wpf.Resource.Localization;

namespace MiniCallCenter.App.Wpf.Extension
{
    /// <summary>
    /// Расширения для работы с IDeliveryOrder.
    /// </summary>
    public static class DeliveryOrderExtension
    {
        /// <summary>
        /// Первый статус (в лаунчер попадают те заказы, статус которых входит в этот список).
        /// </summary>
        private static readonly List<OrderStatus> _orderStatus = new()
        {
            OrderStatus.NOT_APPROVED,
            OrderStatus.APPROVED
        };

        /// <summary>
        /// Второй статус (в лаунчер попадают те заказы, статус блюд которых входит в этот список).
        /// </summary>
        private static readonly List<OrderItemStatus> _itemStatus = new()
        {
            OrderItemStatus.NOT_ADDED_TO_SEND,
            OrderItemStatus.NOT_SENT
        };

        /// <summary>
        /// Преобразование коллекции IDeliveryOrder в коллекцию OrderModel.
        /// </summary>
        /// <param name="deliveryOrders">Коллекции IDeliveryOrder.</param>
        /// <param name="logger">Экземпляр ILogger.</param>
        /// <param name="configurationService">Экземпляр IConfigurationService.</param>
        /// <returns>Коллекция OrderModel.</returns>
        public static IEnumerable<IOrderModel> CastToListOrderWidget(
            this IEnumerable<IDeliveryOrder> deliveryOrders,
            ILogger logger,
            IConfigurationService configurationService)
        {
            // Result list; an order that fails to convert is left out of it instead of ending the
            // whole conversion.
            var orderModel = new List<IOrderModel>();
            // Settings are read once and shared by every order in this batch, so source lists and
            // step times are the same for all of them.
            var configuration = configurationService.GetPluginSettings();

            // All three conditions must hold. An order with no payments or no items fails the Any
            // checks and is excluded. Example: an approved order with one unpaid payment whose
            // items are all sent is skipped.
            foreach (var order in deliveryOrders
                         .Where(q => _orderStatus.Contains(q.Status) &&
                                     q.Payments.Any(p => p.Status == PaymentStatus.UNPAID) &&
                                     q.Items.Any(i => _itemStatus.Contains(i.Status))))
            {
                // The try is per order, so one broken order only produces a log entry and the rest
                // are still converted.
                try
                {
                    orderModel.Add(CastToOrderWidget(order, configuration));
                }
                catch (Exception exception)
                {
                    // The order number is put into the message so the skipped order can be found.
                    logger.Error(
                        exception,
                        $"Error at casting order #{order.Number} to OrderModel for widget");
                }
            }

            // The list is filled eagerly; it is empty when no order passes the filter or every
            // conversion failed.
            return orderModel;
        }

        /// <summary>
        /// Преобразование IDeliveryOrder в OrderModel.
        /// </summary>
        /// <param name="deliveryOrder">Коллекции IDeliveryOrder.</param>
        /// <param name="configuration">Конфигурация.</param>
        /// <returns>Коллекция OrderModel.</returns>
        public static IOrderModel CastToOrderWidget(this IDeliveryOrder deliveryOrder, PluginSettingsDto configuration)
        {
            // The current time is taken once so that the duration and the status change below are
            // computed against the same instant.
            var timeOfReceipt = DateTime.Now;
            // DishList is created here because the AddRange below appends to it; DeliverySource
            // must be set here since IsOwnDelivery is derived from it.
            var orderModel = new OrderModel
            {
                DishList = new(),
                Comment = deliveryOrder.Comment,
                OrderSum = deliveryOrder.ResultSum,
                CreateTimeOrder = deliveryOrder.CreateTime,
                PaymentStatus = deliveryOrder.GetPaymentStatus(),
                DeliveryType = deliveryOrder.GetDeliveryType(),
                OrderNumber = deliveryOrder.Number,
                OrderId = deliveryOrder.Id,
                ExpectedDeliverTime = deliveryOrder.ExpectedDeliverTime,
                DeliverySource = deliveryOrder.GetDeliverySourceIcon(configuration),
            };

            // Only product and compound items become dishes; other item kinds are dropped by
            // CastToDishWidget.
            orderModel.DishList.AddRange(deliveryOrder.Items.CastToDishWidget());
            // Courier delivery orders use the delivery step; every other service type uses the
            // preorder step, matching how GetDeliveryType labels them.
            orderModel.StepTimeTransfer = deliveryOrder.OrderType.OrderServiceType == OrderServiceTypes.COURIER_DELIVERY
                ? configuration.StepTimeTransferDelivery
                : configuration.StepTimeTransferPreorder;
            // IsOwnDelivery depends on the icon file name returned by GetDeliverySourceIcon, so
            // renaming OwnDelivery.svg there changes this flag.
            orderModel.IsOwnDelivery = orderModel.DeliverySource.Contains("OwnDelivery.svg");

            // Example: expected 14:30 with now 14:10 gives 20 minutes; expected 14:00 gives minus
            // 10 minutes, which the next line clamps to zero.
            var duration = orderModel.ExpectedDeliverTime - timeOfReceipt;
            orderModel.Duration = duration.Ticks > 0 ? duration : TimeSpan.Zero;
            // A clamped zero duration, including an expected time exactly equal to now, means
            // Overdue. Otherwise ChangeOrderStatus gets the configured minutes and the same
            // snapshot time, and the Status of the model it returns is used.
            orderModel.Status = orderModel.Duration == TimeSpan.Zero
                ? DeliveryOrderStatus.Overdue
                : orderModel
                    .ChangeOrderStatus(configuration.MinutesToChangeStatus, timeOfReceipt)
                    .Status;

            return orderModel;
        }

        /// <summary>
        /// Преобразование коллекций IOrderRootItem в коллекцию OrderDishDto.
        /// </summary>
        /// <param name="items">Коллекции IOrderRootItem.</param>
        /// <returns>Коллекция OrderDishDto.</returns>
        private static IEnumerable<OrderDishDto> CastToDishWidget(this IEnumerable<IOrderRootItem> items)
        {
            // Dishes are collected in the order of the order's items.
            var result = new List<OrderDishDto>();

            foreach (var item in items)
            {
                // For a product item, name and unit come from the product, cost and amount from
                // the item, and assigned modifier names are joined with a semicolon; no modifiers
                // gives an empty string.
                if (item is IOrderProductItem product)
                {
                    result.Add(new OrderDishDto
                    {
                        NameDish = product.Product.Name,
                        Count = product.Amount,
                        MeasuringUnitName = product.Product.MeasuringUnitName,
                        Price = product.Cost,
                        PositionId = product.Id,
                        Modifications = string.Join(";",
                            product.AssignedModifiers
                                .Select(s => s.Product.Name)
                                .ToList()),
                    });
                }

                // For a compound item, name, unit and price come from the primary component. Only
                // common modifiers that are IOrderModifierItem are kept, and their names are
                // joined with a comma.
                if (item is IOrderCompoundItem compound)
                {
                    result.Add(new OrderDishDto
                    {
                        NameDish = compound.PrimaryComponent.Product.Name,
                        Count = compound.Amount,
                        MeasuringUnitName = compound.PrimaryComponent.Product.MeasuringUnitName,
                        Price = compound.PrimaryComponent.Cost,
                        PositionId = compound.Id,
                        Modifications = string.Join(",",
                            compound.CommonModifiers
                                .OfType<IOrderModifierItem>()
                                .Select(s => s.Product.Name)
                                .ToList()),
                    });
                }
            }

            // Returned as a list so the caller can add it to DishList in one call.
            return result;
        }

        /// <summary>
        /// Получение статуса оплаты.
        /// </summary>
        /// <param name="order">Ордер.</param>
        /// <returns>Статус оплаты.</returns>
        private static string GetPaymentStatus(this IDeliveryOrder order)
        {
            // One paid payment is enough for the Paid label; if reading the payments throws, the
            // error is logged and NotPaid is returned.
            try
            {
                return order.Payments.Any(q => q.Status == PaymentStatus.PAID) ? Widget.Paid : Widget.NotPaid;
            }
            catch (Exception ex)
            {
                // Uses the plugin-wide logger because no logger is passed into this helper.
                PluginContext.Logger.Error(ex, "Failed to determine order payment: {ExMessage}", ex.Message);
                return Widget.NotPaid;
            }
        }

        /// <summary>
        /// Получение типа заказа.
        /// </summary>
        /// <param name="order">Ордер.</param>
        /// <returns>Тип заказа.</returns>
        private static string GetDeliveryType(this IDeliveryOrder order)
        {
            // Only courier delivery is labeled Delivery; every other service type is shown as
            // Preorder.
            return order.OrderType.OrderServiceType != OrderServiceTypes.COURIER_DELIVERY
                ? Widget.Preorder
                : Widget.Delivery;
        }

        /// <summary>
        /// Получение типа доставки.
        /// </summary>
        /// <param name="order">Ордер.</param>
        /// <param name="settings">Настройки.</param>
        /// <returns>Тип доставки.</returns>
        private static string GetDeliverySourceIcon(this IDeliveryOrder order, PluginSettingsDto settings)
        {
            // Icons are looked up in a folder next to the executing assembly; when the assembly
            // directory is null, the folder path stays relative.
            var iconPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty,
                @"App\Wpf\Resource\Icons");
            // Sources are checked in a fixed order: Yandex, DeliveryClub, own delivery, other. The
            // first matching setting wins, so an origin listed in two settings gets the earlier
            // icon.
            if (settings.YandexEatSource.Contains(';', order.OriginName))
            {
                return Path.Combine(iconPath, "Yandex.svg");
            }

            if (settings.DeliveryClubSource.Contains(';', order.OriginName))
            {
                return Path.Combine(iconPath, "DeliveryClub.svg");
            }

            if (settings.OwnDeliverySource.Contains(';', order.OriginName))
            {
                return Path.Combine(iconPath, "OwnDelivery.svg");
            }

            // A match on the other-source setting and no match at all both give Other.svg.
            if (settings.OtherSource.Contains(';', order.OriginName))
            {
                return Path.Combine(iconPath, "Other.svg");
            }

            return Path.Combine(iconPath, "Other.svg");
        }

        /// <summary>
        /// Получение коллекции позиций для готовки.
        /// </summary>
        /// <param name="order">Ордер.</param>
        /// <returns>Коллекция IOrderCookingItem.</returns>
        public static List<IOrderCookingItem> GetOrderCookingItems(this IDeliveryOrder order)
        {
            // Only items that implement IOrderCookingItem are kept, in their original order; an
            // order with none gives an empty list.
            var items = new List<IOrderCookingItem>();

            foreach (var item in order.Items)
            {
                if (item is IOrderCookingItem orderItem)
                {
                    items.Add(orderItem);
                }
            }

            return items;
        }
    }
}
