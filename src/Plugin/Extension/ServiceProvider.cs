/*
 * Gives static access to the plug-in's Autofac container; Resolve throws until Container is set.
 */
using Autofac;

namespace Plugin.Extension
{
    /// <summary>
    /// Контейнер сервисов плагина
    /// </summary>
    public static class ServiceProvider
    {
        public static IContainer Container { get; set; }

        public static T Resolve<T>() => Container.Resolve<T>();
    }
}
