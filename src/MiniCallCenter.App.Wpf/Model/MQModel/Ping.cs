using System;

namespace MiniCallCenter.App.Wpf.Model.MQModel
{
    /// <summary>
    /// Сообщение состояния соединения.
    /// </summary>
    public class Ping
    {
        /// <summary>
        /// ИД подключаемого терминала.
        /// </summary>
        public Guid TerminalId { get; set; }

        /// <summary>
        /// ИД инстанса плагина.
        /// </summary>
        public Guid PluginId { get; set; }

        /// <summary>
        /// Время отправки сообщения с учетом смещения относительно UTC.
        /// </summary>
        public DateTimeOffset TimeMsg { get; set; }
    }
}
