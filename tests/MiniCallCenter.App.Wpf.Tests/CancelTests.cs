/*
 * Tests the plug-in's order-cancel screens against an in-memory iikoFront host. Each test builds a
 * PluginFixture whose callback seeds the host, reaches view models through an order card, runs
 * their commands and then reads the host's DeliveryOrder objects. Host-side effects arrive
 * asynchronously, so assertions on a delivery first wait with PluginFixture.WaitFor. Each helper
 * takes the newest screen from the card's navigation stack and asserts its type.
 */
using System;
using System.IO;
using System.Linq;
using MiniCallCenter.App.Wpf.Interface;
using MiniCallCenter.App.Wpf.Model;
using MiniCallCenter.App.Wpf.ViewModel;
using Plugin.Extension;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.InMemory;
using Xunit;

namespace MiniCallCenter.App.Wpf.Tests
{
    public class CancelTests
    {
        /// <summary>
        /// Items[0] is unprinted and Items[1] is printed. The host refuses CancelNewDelivery while
        /// a printed item is not deleted, so the plug-in's cancel path must delete that item first.
        /// </summary>
        private static DeliveryOrder PartlyPrinted(InMemoryHost host)
        {
            var order = host.AddDeliveryOrder(PluginFixture.Delivery(1, 60));
            order.Items.Add(new ProductItem("Морс", 1, 150) { PrintTime = DateTime.Now, Status = OrderItemStatus.COOKING_STARTED });
            return order;
        }

        private static CauseCancelViewModel OpenCauses(OrderViewModel order)
        {
            order.NavigateToCauseCancelCommand.Execute(150.0);
            return Assert.IsType<CauseCancelViewModel>(order.HostScreen.Router.NavigationStack.Last());
        }

        private static T OpenCause<T>(CauseCancelViewModel causes, string name)
        {
            causes.NavigateToCauseCommand.Execute(name);
            return Assert.IsType<T>(causes.HostScreen.Router.NavigationStack.Last());
        }

        [Fact]
        public void CausesFollowTheHostWithVirtualOnesWhereItHasNone()
        {
            using var fixture = new PluginFixture(host => host.AddCancelCause("Клиент отказался"));
            var service = ServiceProvider.Resolve<ICauseService>();
            // Each cause is rendered as its name, IsVisible, IsVirtual, and whether its Id equals
            // the host's first cause. Some cause precedes 'Клиент отказался' in Causes, because
            // that cause compares False.
            string Causes() => string.Join("; ", PluginFixture.Snapshot(service.CauseListConnect())
                .Select(c => $"{c.Name} {c.IsVisible} {c.IsVirtual} {c.Id == fixture.Host.Causes[0].Id}"));

            // Before the host has causes with these names, 'Перенос времени доставки' and
            // 'Отсутствие блюд' are virtual entries that reuse the first host cause's Id. The
            // postponement cause is hidden.
            Assert.Equal("Удаление данных True False True; Клиент отказался True False False; " +
                         "Перенос времени доставки False True True; Отсутствие блюд True True True", Causes());

            // Once the host publishes causes with these names, both become non-virtual with their
            // own Ids. 'Перенос времени доставки' still stays hidden.
            fixture.Host.AddCancelCause("Перенос времени доставки");
            fixture.Host.AddCancelCause("Отсутствие блюд");
            Assert.Equal("Удаление данных True False True; Клиент отказался True False False; " +
                         "Перенос времени доставки False False False; Отсутствие блюд True False False", Causes());

            // A name the host does not know gives a virtual cause that keeps the name and falls
            // back to the first host cause's Id.
            var unknown = service.GetCancelCause("Курьер не приехал");
            Assert.Equal(("Курьер не приехал", true, fixture.Host.Causes[0].Id), (unknown.Name, unknown.IsVirtual, unknown.Id));
        }

        [Fact]
        public void CancelWithACommentDeletesPrintedItemsAndCancelsTheDelivery()
        {
            DeliveryOrder delivery = null;
            using var fixture = new PluginFixture(host => delivery = PartlyPrinted(host));
            var refused = fixture.Host.AddCancelCause("Клиент отказался");
            var causes = OpenCauses(fixture.Card(1).Order);
            Assert.Equal(1, causes.OrderNumber);
            // The hidden postponement cause is not offered to the operator.
            Assert.Equal(new[] { "Удаление данных", "Клиент отказался", "Отсутствие блюд" }, causes.DeliveryCancelCauses.Select(c => c.Name));
            var comment = OpenCause<CauseCommentViewModel>(causes, "Клиент отказался");

            Assert.False(comment.CancelOrderCommand.CanExecute(null));
            comment.CauseComment = "Не дозвонились";
            Assert.True(comment.CancelOrderCommand.CanExecute(null));
            comment.CancelOrderCommand.Execute(null);

            // Waiting for CancelCause is enough. Only CancelNewDelivery sets it, and that call
            // would have thrown had the printed item not been deleted first.
            PluginFixture.WaitFor(() => delivery.CancelCause != null);
            Assert.Equal((refused.Id, "Не дозвонились"), (delivery.CancelCause.Id, delivery.CancelComment));
            // Only the printed Items[1] is deleted, and the unprinted Items[0] is left as it was.
            Assert.Equal(new[] { false, true }, delivery.Items.Select(i => i.Deleted));
            PluginFixture.WaitFor(() => !fixture.Orders().Any());
        }

        [Fact]
        public void CancelWithTheCashSessionClosedShowsTheHostError()
        {
            DeliveryOrder delivery = null;
            using var fixture = new PluginFixture(host => delivery = PartlyPrinted(host));
            var comment = OpenCause<CauseCommentViewModel>(OpenCauses(fixture.Card(1).Order), "Удаление данных");
            // The session is closed after the screen opens, so GetCafeSession reports IsClosed
            // only when the cancel runs.
            fixture.Host.IsCashSessionOpen = false;

            comment.CauseComment = "Ошибка оператора";
            comment.CancelOrderCommand.Execute(null);

            // The failure shows as a host error message tagged with the plug-in's source. The
            // status, the printed item and the listed order are all unchanged.
            Assert.Contains("Error [MiniCallCenter]: Не удалось отменить заказ. Необходимо открыть кассовую смену", fixture.Host.Messages);
            Assert.Equal((OrderStatus.NOT_APPROVED, false), (delivery.Status, delivery.Items[1].Deleted));
            Assert.Single(fixture.Orders());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CancelForMissingDishesListsTheTickedPositions(bool hostHasCause)
        {
            DeliveryOrder delivery = null;
            using var fixture = new PluginFixture(host =>
            {
                delivery = PartlyPrinted(host);
                if (hostHasCause)
                    host.AddCancelCause("Отсутствие блюд");
            });
            var dishes = OpenCause<CauseNoDishViewModel>(OpenCauses(fixture.Card(1).Order), "Отсутствие блюд");

            // Nothing is ticked, so the cancel is disabled. Ticking DishList[1], which carries the
            // printed Items[1], enables it.
            Assert.False(dishes.CancelOrderCommand.CanExecute(null));
            dishes.DishList[1].IsCheckedDish = true;
            Assert.True(dishes.CancelOrderCommand.CanExecute(null));
            dishes.CancelOrderCommand.Execute(null);

            PluginFixture.WaitFor(() => delivery.CancelCause != null);
            // Worked case: with no host cause of that name, the cancel goes out under 'Удаление
            // данных' and the comment is 'Отсутствие блюд' followed by
            // {"CancelDishGuid":["<Items[1].Id>"]}. When the host has the cause, the comment is
            // the JSON alone.
            Assert.Equal(hostHasCause ? "Отсутствие блюд" : "Удаление данных", delivery.CancelCause.Name);
            Assert.Equal((hostHasCause ? "" : "Отсутствие блюд") + "{\"CancelDishGuid\":[\"" + delivery.Items[1].Id + "\"]}",
                delivery.CancelComment);
        }

        [Fact]
        public void CancelOfAPaidOrderMarksTheDeliveryAsAProblem()
        {
            DeliveryOrder delivery = null;
            using var fixture = new PluginFixture(host =>
            {
                delivery = host.AddDeliveryOrder(PluginFixture.Delivery(1, 60));
                delivery.Payments.Add(PaymentStatus.PAID);
            });
            var order = fixture.Card(1).Order;

            // For a paid order this command does not navigate. It flags the delivery as a problem
            // with an explaining comment and sets no cancel cause. The order screen stays on top
            // and the command stays executable.
            order.NavigateToCauseCancelCommand.Execute(150.0);

            PluginFixture.WaitFor(() => delivery.ProblemComment != null);
            Assert.Equal((true, "Заказ оплачен: отмена из виджета невозможна, нужна проверка менеджера"), (delivery.HasProblem, delivery.ProblemComment));
            Assert.Null(delivery.CancelCause);
            Assert.Same(order, order.HostScreen.Router.NavigationStack.Last());
            Assert.True(order.NavigateToCauseCancelCommand.CanExecute(null));
        }

        [Fact]
        public void SettingsAreSavedToTheConfigsFolderAndLoadedBack()
        {
            using var fixture = new PluginFixture();
            var service = ServiceProvider.Resolve<IConfigurationService>();

            // Before anything is saved, loading fails with a warning and yields the defaults 10,
            // 15, 15 and false.
            var defaults = service.GetPluginSettings();
            Assert.Equal((10, 15, 15, false), (defaults.MinutesToChangeStatus, defaults.StepTimeTransferDelivery,
                defaults.StepTimeTransferPreorder, defaults.IsEnableSoundNotification));
            Assert.Contains("Warning [MiniCallCenter]: Не удалось загрузить настройки плагина", fixture.Host.Messages);

            // Save writes config.json into the configs folder. StepTimeTransferDelivery is not set
            // in the saved DTO, and it reads back as 15.
            Assert.True(service.Save(new PluginSettingsDto { MinutesToChangeStatus = 7, YandexEatSource = "Яндекс", IsEnableSoundNotification = true }));
            Assert.True(File.Exists(Path.Combine(fixture.ConfigsDirectory, "config.json")));
            var loaded = service.GetPluginSettings();
            Assert.Equal((7, "Яндекс", true, 15), (loaded.MinutesToChangeStatus, loaded.YandexEatSource,
                loaded.IsEnableSoundNotification, loaded.StepTimeTransferDelivery));
        }

        [Fact]
        public void BackReturnsToTheScreenBeforeAndOtherCardsFallBackToTheirOrder()
        {
            using var fixture = new PluginFixture(host =>
            {
                PartlyPrinted(host);
                host.AddDeliveryOrder(PluginFixture.Delivery(2, 60));
            });
            var first = fixture.Card(1);
            var causes = OpenCauses(first.Order);
            var comment = OpenCause<CauseCommentViewModel>(causes, "Удаление данных");
            // NavigateBack pops only the cause screen, for both the comment screen and the
            // missing-dishes screen.
            comment.NavigateBack.Execute(null);
            Assert.Same(causes, first.Card.Router.NavigationStack.Last());
            OpenCause<CauseNoDishViewModel>(causes, "Отсутствие блюд").NavigateBack.Execute(null);
            Assert.Same(causes, first.Card.Router.NavigationStack.Last());
            causes.NavigateBackCommand.Execute(null);
            Assert.Same(first.Order, first.Card.Router.NavigationStack.Last());

            // Opening card 2's causes returns card 1, whose cause list was open, to its order
            // screen.
            OpenCauses(first.Order);
            var second = fixture.Card(2);
            OpenCauses(second.Order);

            Assert.Same(first.Order, first.Card.Router.NavigationStack.Last());
            Assert.IsType<CauseCancelViewModel>(second.Card.Router.NavigationStack.Last());
        }
    }
}
