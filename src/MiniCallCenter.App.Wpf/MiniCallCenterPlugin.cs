/*
 * Plug-in entry object. Its constructor copies the host's services into the plug-in's own
 * PluginContext, opens a Serilog file log in the configs directory, builds the Autofac container,
 * starts the cause, order and widget services and adds a settings button to the plug-ins menu.
 * Dispose undoes this in reverse order: it removes the button, stops the services starting with
 * the widget, and disposes the container last. The host must fill Resto.Front.Api.PluginContext
 * before construction, because the first lines read it.
 */
using System;
using System.IO;
using Autofac;
using MessageBusClient;
using MiniCallCenter.App.Wpf.Interface;
using MiniCallCenter.App.Wpf.Resource.Localization;
using MiniCallCenter.App.Wpf.Services;
using Plugin.Extension;
using Resto.Front.Api;
using Serilog;

namespace MiniCallCenter.App.Wpf
{
    /// <summary>
    /// Плагин: iikoFront создаёт его, заполнив свой PluginContext, и освобождает при остановке
    /// </summary>
    public class MiniCallCenterPlugin : IFrontPlugin
    {
        private readonly IDisposable _settingsButton;

        public MiniCallCenterPlugin()
        {
            var integration = Resto.Front.Api.PluginContext.Integration;
            PluginContext.Operations = Resto.Front.Api.PluginContext.Operations;
            PluginContext.Notifications = Resto.Front.Api.PluginContext.Notifications;
            PluginContext.Credentials = PluginContext.Operations.GetCredentials();
            PluginContext.Logger = new LoggerConfiguration()
                .WriteTo.File(Path.Combine(integration.GetConfigsDirectoryPath(), "MiniCallCenter.log"))
                .CreateLogger();

            var builder = new ContainerBuilder();
            builder.RegisterInstance(PluginContext.Operations);
            builder.RegisterInstance(PluginContext.Notifications);
            builder.RegisterInstance(integration);
            builder.RegisterInstance(PluginContext.Logger);
            // These are registered as single instances, so each Resolve returns the same object,
            // and the Stop calls in Dispose reach the services started here.
            builder.RegisterType<PubSubClient>().As<IPubSub>().SingleInstance();
            builder.RegisterType<ConfigurationService>().As<IConfigurationService>().SingleInstance();
            builder.RegisterType<CauseService>().As<ICauseService>().SingleInstance();
            builder.RegisterType<OrderService>().As<IOrderService>().SingleInstance();
            builder.RegisterType<WidgetService>().As<IWidgetService>().SingleInstance();
            ServiceProvider.Container = builder.Build();

            ServiceProvider.Resolve<ICauseService>().Start();
            ServiceProvider.Resolve<IOrderService>().Start();
            ServiceProvider.Resolve<IWidgetService>().Start();
            // The returned handle is kept so that Dispose can remove the button. On each click the
            // callback resolves the configuration service and passes it the host's view manager.
            _settingsButton = integration.AddButtonToPluginsMenu(Setting.ButtonText,
                x => ServiceProvider.Resolve<IConfigurationService>().ShowConfiguration(x.vm));
            PluginContext.Logger.Information("MiniCallCenter started");
        }

        public void Dispose()
        {
            _settingsButton.Dispose();
            ServiceProvider.Resolve<IWidgetService>().Stop();
            ServiceProvider.Resolve<IOrderService>().Stop();
            ServiceProvider.Resolve<ICauseService>().Stop();
            PluginContext.Logger.Information("MiniCallCenter stopped");
            // The container is disposed last, because the Stop calls above still resolve services
            // from it.
            ServiceProvider.Container.Dispose();
        }
    }
}
