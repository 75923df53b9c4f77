// Does iikoFront's part and no more: an in-memory host with a few deliveries and cancel causes,
// the plug-in created on it, one more waiting delivery, and the plug-in disposed.
using System;
using System.IO;
using MiniCallCenter.App.Wpf;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.InMemory;

var configs = Path.Combine(Path.GetTempPath(), "MiniCallCenter.Host." + Guid.NewGuid().ToString("N"));
Directory.CreateDirectory(configs);
var host = new InMemoryHost(configs);
host.AddCancelCause("Удаление данных");
host.AddCancelCause("Клиент отказался");

DeliveryOrder Delivery(int number, int minutes, PaymentStatus payment)
{
    var order = new DeliveryOrder { Number = number, OriginName = "Сайт", ExpectedDeliverTime = DateTime.Now.AddMinutes(minutes) };
    order.Payments.Add(payment);
    order.Items.Add(new ProductItem("Пицца Маргарита", 1, 550, "сырный бортик"));
    return order;
}

host.AddDeliveryOrder(Delivery(101, 45, PaymentStatus.UNPAID));
host.AddDeliveryOrder(Delivery(102, 5, PaymentStatus.UNPAID));
host.AddDeliveryOrder(Delivery(103, 30, PaymentStatus.PAID));
host.FillPluginContext();

var plugin = new MiniCallCenterPlugin();
Console.WriteLine("Plug-ins menu: " + string.Join(", ", host.PluginsMenu));
host.AddDeliveryOrder(Delivery(104, 60, PaymentStatus.UNPAID));
plugin.Dispose();

Console.WriteLine("Host messages:");
host.Messages.ForEach(m => Console.WriteLine("  " + m));
Console.WriteLine("Plug-in log:");
Console.WriteLine(File.ReadAllText(Path.Combine(configs, "MiniCallCenter.log")));
