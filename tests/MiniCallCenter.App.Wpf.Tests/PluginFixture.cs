/*
 * Creates the plug-in on an in-memory host inside a fresh temporary configs folder, optionally
 * seeded with a serialized config.json and a caller's setup of the host, and deletes that folder
 * on disposal. The static helpers build delivery orders, copy reactive lists into plain lists,
 * poll for conditions and record sounds, while Orders and Card read the plug-in's order service
 * once it has started. Test parallelization is disabled for the assembly, which matters because
 * the fixture reaches shared static state such as the service provider and the sound player.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Media;
using System.Reflection;
using System.Threading;
using DynamicData;
using MiniCallCenter.App.Wpf.Helpers;
using MiniCallCenter.App.Wpf.Interface;
using MiniCallCenter.App.Wpf.Model;
using MiniCallCenter.App.Wpf.ViewModel;
using Newtonsoft.Json;
using Plugin.Extension;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.InMemory;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MiniCallCenter.App.Wpf.Tests
{
    /// <summary>
    /// The plug-in created on an in-memory host, as iikoFront creates it.
    /// </summary>
    public sealed class PluginFixture : IDisposable
    {
        public PluginFixture(Action<InMemoryHost> setup = null, PluginSettingsDto settings = null)
        {
            // A new GUID in "N" form gives every fixture its own folder, so a config.json written
            // for one test is never read by another.
            ConfigsDirectory = Path.Combine(Path.GetTempPath(), "MiniCallCenter.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(ConfigsDirectory);
            if (settings != null)
                File.WriteAllText(Path.Combine(ConfigsDirectory, "config.json"), JsonConvert.SerializeObject(settings));
            Host = new InMemoryHost(ConfigsDirectory);
            // Added before the caller's setup, so this cause comes ahead of any cause that setup
            // adds.
            Host.AddCancelCause("Удаление данных");
            setup?.Invoke(Host);
            // Setup runs before the context is filled and the plug-in is created, so orders added
            // in setup are already on the host when the plug-in starts.
            Host.FillPluginContext();
            Plugin = new MiniCallCenterPlugin();
        }

        public InMemoryHost Host { get; }
        public MiniCallCenterPlugin Plugin { get; }
        public string ConfigsDirectory { get; }

        public static DeliveryOrder Delivery(int number, int minutes, PaymentStatus payment = PaymentStatus.UNPAID)
        {
            // Delivery(1, 60) gives order 1, due an hour from now, with one payment in the given
            // status and one product item.
            var order = new DeliveryOrder { Number = number, OriginName = "Сайт", ExpectedDeliverTime = DateTime.Now.AddMinutes(minutes) };
            order.Payments.Add(payment);
            order.Items.Add(new ProductItem("Пицца", 2, 1100, "бекон", "сыр"));
            return order;
        }

        public static List<T> Snapshot<T>(IObservable<IChangeSet<T>> source)
        {
            // The copy holds only what the source delivered while subscribed, and the subscription
            // is disposed before returning.
            using (source.Bind(out var items).Subscribe())
                return items.ToList();
        }

        public List<IOrderModel> Orders() =>
            Snapshot(ServiceProvider.Resolve<IOrderService>().OrderListConnect().RemoveKey());

        public static void WaitFor(Func<bool> condition, int seconds = 15)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            // Polls every 50 ms until the condition holds or the deadline passes.
            while (!condition() && DateTime.Now < until)
                Thread.Sleep(50);
            // The condition is checked once more, so the test fails if it is still false after the
            // timeout.
            Assert.True(condition());
        }

        /// <summary>
        /// The sounds that SoundNotificationHelper plays from now on.
        /// </summary>
        public static List<string> Sounds()
        {
            // Reads the helper's non-public static Player field by reflection.
            var player = (SoundPlayer)typeof(SoundNotificationHelper).GetField("Player", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var sounds = new List<string>();
            // The location is cleared before the handler is attached, so the clearing itself is
            // not recorded.
            player.SoundLocation = string.Empty;
            // The handler is never detached, so each call adds another listener to the same static
            // player.
            player.SoundLocationChanged += (_, _) => sounds.Add(Path.GetFileName(player.SoundLocation));
            return sounds;
        }

        /// <summary>
        /// The card that the widget shows for the order, and the order screen it opens on.
        /// </summary>
        public (CardViewModel Card, OrderViewModel Order) Card(int number)
        {
            // Single throws if the number matches no order or several.
            var card = new CardViewModel { Order = Orders().Single(o => o.OrderNumber == number) };
            // Setting Order has pushed a view onto the card's router, and the last entry on its
            // stack must be an OrderViewModel.
            return (card, Assert.IsType<OrderViewModel>(card.Router.NavigationStack.Last()));
        }

        public void Dispose()
        {
            Plugin.Dispose();
            // The plug-in is disposed first, then the folder is deleted recursively.
            Directory.Delete(ConfigsDirectory, true);
        }
    }
}
