/*
 * Tests how the plug-in turns the host's deliveries into OrderModel items and keeps them current.
 * It covers which deliveries are listed and their labels, icons, dishes, durations and statuses.
 * It also covers the sounds and counters on a new order, the countdown timer, and the accept and
 * postpone commands. Each test seeds an in-memory host through PluginFixture with the shared
 * Settings, then reads fixture.Orders() or acts on a card's order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using MiniCallCenter.App.Helpers;
using MiniCallCenter.App.Wpf.Extension;
using MiniCallCenter.App.Wpf.Helpers;
using MiniCallCenter.App.Wpf.Model;
using MiniCallCenter.App.Wpf.ViewModel;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.InMemory;
using Xunit;

namespace MiniCallCenter.App.Wpf.Tests
{
    public class OrderTests
    {
        /// <summary>
        /// Gives a 10 minute Pending window, transfer steps of 20 minutes for delivery and 30 for
        /// preorder, and two Yandex source names separated by '; '.
        /// </summary>
        private static readonly PluginSettingsDto Settings = new()
        {
            MinutesToChangeStatus = 10,
            StepTimeTransferDelivery = 20,
            StepTimeTransferPreorder = 30,
            YandexEatSource = "Яндекс; Yandex",
            OwnDeliverySource = "Сайт",
            IsEnableSoundNotification = true
        };

        [Fact]
        public void WaitingDeliveriesBecomeOrderModelsKeptCurrentByTheHost()
        {
            var counts = new List<OrderCountInfo>();
            var sounds = PluginFixture.Sounds();
            using var _ = RxOrderHelper.CountOrder.Subscribe(counts.Add);
            using var fixture = new PluginFixture(host =>
            {
                host.AddDeliveryOrder(PluginFixture.Delivery(1, 60));
                var approved = host.AddDeliveryOrder(PluginFixture.Delivery(2, 5));
                approved.Status = OrderStatus.APPROVED;
                approved.OrderServiceType = OrderServiceTypes.DELIVERY_BY_CLIENT;
                approved.OriginName = "Yandex";
                approved.Payments.Add(PaymentStatus.PAID);
                host.AddDeliveryOrder(PluginFixture.Delivery(3, -5)).OriginName = "Телефон";
                host.AddDeliveryOrder(PluginFixture.Delivery(4, 60)).Status = OrderStatus.CLOSED;
                host.AddDeliveryOrder(PluginFixture.Delivery(5, 60, PaymentStatus.PAID));
                host.AddDeliveryOrder(PluginFixture.Delivery(6, 60)).Items[0].Status = OrderItemStatus.COOKING_STARTED;
            }, Settings);

            // Only deliveries 1 to 3 are listed. Delivery 4 is CLOSED, 5 is created with a PAID
            // payment by Delivery, and 6 has an item already cooking.
            var orders = fixture.Orders().OrderBy(o => o.OrderNumber).ToList();
            Assert.Equal(new[] { 1, 2, 3 }, orders.Select(o => o.OrderNumber));
            var (own, yandex, late) = (orders[0], orders[1], orders[2]);

            // Order 1 is an unpaid courier delivery with no origin: it gets the 20 minute step and
            // the own-delivery icon. Order 2 is a paid DELIVERY_BY_CLIENT order, which makes it a
            // preorder with the 30 minute step. Its origin 'Yandex' matches one configured name.
            // Order 3's 'Телефон' matches neither source.
            Assert.Equal(("Не оплачен", "Доставка", 20, true), (own.PaymentStatus, own.DeliveryType, own.StepTimeTransfer, own.IsOwnDelivery));
            Assert.EndsWith("OwnDelivery.svg", own.DeliverySource);
            Assert.Equal(("Оплачен", "Предзаказ", 30, false), (yandex.PaymentStatus, yandex.DeliveryType, yandex.StepTimeTransfer, yandex.IsOwnDelivery));
            Assert.EndsWith("Yandex.svg", yandex.DeliverySource);
            Assert.EndsWith("Other.svg", late.DeliverySource);

            var dish = Assert.Single(own.DishList);
            Assert.Equal(("Пицца", 2m, 1100m, "бекон;сыр"), (dish.NameDish, dish.Count, dish.Price, dish.Modifications));
            Assert.Equal(fixture.Host.Orders[0].Items[0].Id, dish.PositionId);
            // Duration counts down to the expected time, here about 60 minutes. It is zero for
            // order 3, which was expected 5 minutes ago.
            Assert.InRange(own.Duration.TotalMinutes, 59, 60);
            Assert.Equal(TimeSpan.Zero, late.Duration);
            // An order 60 minutes away is New. One 5 minutes away lies in the 10 minute window and
            // is Pending. One already late is Overdue.
            Assert.Equal("New,Pending,Overdue", string.Join(",", orders.Select(o => o.Status)));

            fixture.Host.AddDeliveryOrder(PluginFixture.Delivery(7, 60));
            Assert.Contains(fixture.Orders(), o => o.OrderNumber == 7);
            // A delivery added after loading appears live and plays New.wav. The counters then
            // read 4 listed, 2 new (1 and 7), 1 pending and 1 overdue.
            Assert.Equal(new[] { "New.wav" }, sounds);
            var count = counts.Last();
            Assert.Equal((4, 2, 1, 1), (count.AllOrderCount, count.NewOrdersCount, count.PendingOrdersCount, count.OverdueOrdersCount));

            fixture.Host.ChangeDeliveryOrder(fixture.Host.Orders[0], o => o.Comment = "Позвонить за час");
            Assert.Equal("Позвонить за час", fixture.Orders().Single(o => o.OrderNumber == 1).Comment);
        }

        [Fact]
        public void StatusIsPendingWithinTheMinutesBeforeTheExpectedTime()
        {
            var now = DateTime.Now;
            // The window boundary is inclusive: exactly 10 minutes ahead is Pending and one second
            // more is New. A minute in the past is Pending, not Overdue. ChangeOrderStatus returns
            // the model it changed.
            IOrderModelStatus(now.AddMinutes(10), now, DeliveryOrderStatus.Pending);
            IOrderModelStatus(now.AddMinutes(10).AddSeconds(1), now, DeliveryOrderStatus.New);
            IOrderModelStatus(now.AddMinutes(-1), now, DeliveryOrderStatus.Pending);
        }

        private static void IOrderModelStatus(DateTime expected, DateTime now, DeliveryOrderStatus status)
        {
            var order = new OrderModel { ExpectedDeliverTime = expected, Status = DeliveryOrderStatus.Overdue };
            Assert.Same(order, order.ChangeOrderStatus(10, now));
            Assert.Equal(status, order.Status);
        }

        [Fact]
        public void EachTickTakesTheElapsedTimeOffAndMovesTheStatus()
        {
            using var fixture = new PluginFixture(host =>
            {
                host.AddDeliveryOrder(PluginFixture.Delivery(1, 60));
                // Order 2 starts 10 s outside the Pending window and order 3 starts 10 s before
                // its expected time, so the timer must move both.
                host.AddDeliveryOrder(PluginFixture.Delivery(2, 10)).ExpectedDeliverTime = DateTime.Now.AddMinutes(10).AddSeconds(10);
                host.AddDeliveryOrder(PluginFixture.Delivery(3, 0)).ExpectedDeliverTime = DateTime.Now.AddSeconds(10);
            }, Settings);
            var sounds = PluginFixture.Sounds();
            var before = fixture.Orders().ToDictionary(o => o.OrderNumber, o => o.Duration);
            Assert.Equal("New,New,Pending", string.Join(",", fixture.Orders().OrderBy(o => o.OrderNumber).Select(o => o.Status)));

            PluginFixture.WaitFor(() => fixture.Orders().Single(o => o.OrderNumber == 3).Status == DeliveryOrderStatus.Overdue, 25);

            var after = fixture.Orders().ToDictionary(o => o.OrderNumber);
            // Order 1 lost exactly 20 seconds, so Duration moves in whole steps rather than by
            // reading the clock. Orders 2 and 3 each changed status once, with one sound apiece.
            Assert.Equal(TimeSpan.FromSeconds(20), before[1] - after[1].Duration);
            Assert.Equal((DeliveryOrderStatus.New, DeliveryOrderStatus.Pending), (after[1].Status, after[2].Status));
            Assert.Equal(TimeSpan.Zero, after[3].Duration);
            Assert.Equal(new[] { "Overdue.wav", "Pending.wav" }, sounds.OrderBy(n => n));
        }

        [Fact]
        public void AcceptSetsTheConfirmTimePrintsTheItemsAndDropsTheOrder()
        {
            using var fixture = new PluginFixture(host => host.AddDeliveryOrder(PluginFixture.Delivery(1, 60)));
            var delivery = fixture.Host.Orders[0];
            var (_, order) = fixture.Card(1);

            // Accepting confirms the delivery and prints its items. The model is still listed
            // right after that and then drops out.
            order.ConfirmOrderCommand.Execute(120.0);

            PluginFixture.WaitFor(() => delivery.Items[0].PrintTime != null);
            Assert.NotNull(delivery.ConfirmTime);
            Assert.Equal(OrderItemStatus.COOKING_STARTED, delivery.Items[0].Status);
            Assert.NotEmpty(fixture.Orders());
            PluginFixture.WaitFor(() => !fixture.Orders().Any());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void PostponeCancelsTheDeliveryWithTheNewDate(bool hostHasCause)
        {
            DeliveryCancelCause postponement = null;
            using var fixture = new PluginFixture(host =>
            {
                host.AddDeliveryOrder(PluginFixture.Delivery(1, 60)).OrderServiceType = OrderServiceTypes.COMMON;
                if (hostHasCause)
                    postponement = host.AddCancelCause("Перенос времени доставки");
            }, Settings);
            var delivery = fixture.Host.Orders[0];
            var (_, order) = fixture.Card(1);

            // For this COMMON order each step is 30 minutes. Add, add, remove leaves 30 minutes.
            // Another remove leaves zero and disables removing again.
            Assert.False(order.RemoveTimeTransferCommand.CanExecute(null));
            order.AddTimeTransferCommand.Execute(null);
            order.AddTimeTransferCommand.Execute(null);
            order.RemoveTimeTransferCommand.Execute(null);
            Assert.Equal(TimeSpan.FromMinutes(30), order.TimeTransfer);
            order.RemoveTimeTransferCommand.Execute(null);
            Assert.Equal(TimeSpan.Zero, order.TimeTransfer);
            Assert.False(order.RemoveTimeTransferCommand.CanExecute(null));
            order.AddTimeTransferCommand.Execute(null);

            // Accepting with a transfer does not confirm the delivery. It cancels the delivery
            // under the postponement cause, or under the host's first cause if there is none.
            order.ConfirmOrderCommand.Execute(120.0);

            PluginFixture.WaitFor(() => delivery.CancelCause != null);
            Assert.Same(postponement ?? fixture.Host.Causes[0], delivery.CancelCause);
            // Worked case: the comment holds the expected time plus 30 minutes as
            // {"Date":"yyyy-MM-ddTHH:mm:ss"...}. With the fallback cause, the comment is prefixed
            // with 'Перенос '.
            var date = delivery.ExpectedDeliverTime.AddMinutes(30).ToString("yyyy-MM-ddTHH:mm:ss");
            Assert.StartsWith(hostHasCause ? "{\"Date\":\"" + date : "Перенос {\"Date\":\"" + date, delivery.CancelComment);
            Assert.Null(delivery.ConfirmTime);
        }
    }
}
