using Resto.Front.Api;
using Resto.Front.Api.Data.Security;
using Serilog;

namespace MiniCallCenter.App.Wpf
{
    /// <summary>
    /// Контекст плагина: сервисы iikoFront, журнал и учётные данные
    /// </summary>
    public static class PluginContext
    {
        public static IOperationService Operations { get; set; }

        public static INotificationService Notifications { get; set; }

        public static ILogger Logger { get; set; }

        public static ICredentials Credentials { get; set; }
    }
}
