using System;

namespace MiniCallCenter.App.Wpf.Model.MQModel
{
    public class Plugin
    {
        /// <summary>
        /// Идентификатор плагина.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Имя плагина.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Версия плагина.
        /// </summary>
        public string Version { get; set; }
    }
}
