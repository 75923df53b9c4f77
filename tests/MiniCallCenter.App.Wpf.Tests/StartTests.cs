/*
 * Starts the plug-in on a host holding an unpaid order and a paid order, then checks what it
 * exposes: the order list, the cancel causes, one plug-in menu item and a started registration
 * message for the host's terminal. After disposal, it checks that the menu is gone and that the
 * newest registration for the terminal reports it as stopped.
 */
using System.Collections.Generic;
using System.Linq;
using MessageBusClient;
using MessageBusClient.Enums;
using MessageBusClient.Models;
using MiniCallCenter.App.Wpf.Interface;
using MiniCallCenter.App.Wpf.Model.MQModel;
using Plugin.Extension;
using Resto.Front.Api.Data.Payments;
using Xunit;

namespace MiniCallCenter.App.Wpf.Tests
{
    public class StartTests
    {
        [Fact]
        public void PluginStartsOnTheHostAndStopsOnDispose()
        {
            var registrations = new List<Terminal>();
            // The subscription is made before the fixture exists, so the registration sent at
            // start is not missed.
            new PubSubClient().Subscribe<Terminal>(s =>
            {
                s.Exchange = new ExchangeDeclareConfig("Terminals", ExchangeType.Direct, true, false);
                s.Queue = "registrations";
            }, m => registrations.Add(m.Body));

            var fixture = new PluginFixture(host =>
            {
                host.AddDeliveryOrder(PluginFixture.Delivery(1, 60));
                host.AddDeliveryOrder(PluginFixture.Delivery(2, 60, PaymentStatus.PAID));
            });
            var terminalId = fixture.Host.GetHostTerminal().Id;

            // Order 2 is paid and does not appear in the list.
            Assert.Equal(new[] { 1 }, fixture.Orders().Select(o => o.OrderNumber));
            var causes = PluginFixture.Snapshot(ServiceProvider.Resolve<ICauseService>().CauseListConnect());
            // The first cause is the one the fixture adds; the other two are not added by the
            // fixture.
            Assert.Equal(new[] { "Удаление данных", "Перенос времени доставки", "Отсутствие блюд" }, causes.Select(c => c.Name));
            Assert.Single(fixture.Host.PluginsMenu);
            // Filtering by terminal id ignores registrations from other terminals, and the
            // assertion fails if this terminal registered zero times or more than once.
            var started = Assert.Single(registrations, r => r.Id == terminalId);
            Assert.True(started.IsStarted);
            Assert.Equal(fixture.Host.GetHostRestaurant().Id, started.Organization.Id);

            // The fixture is disposed here rather than at the end of the test, so the state after
            // the stop can be checked.
            fixture.Dispose();

            Assert.Empty(fixture.Host.PluginsMenu);
            // Last is used because the start message for the same terminal is still in the list.
            Assert.False(registrations.Last(r => r.Id == terminalId).IsStarted);
        }
    }
}
