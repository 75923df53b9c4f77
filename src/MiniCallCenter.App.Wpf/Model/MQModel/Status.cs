using System;

namespace MiniCallCenter.App.Wpf.Model.MQModel
{
    /// <summary>
    ///  Сообщение от плагина с состоянием активации. 
    /// </summary>
    public class Status
    {
        /// <summary>
        /// Идентификатор плагина.
        /// </summary>
        public Guid TerminalId { get; set; }
        
        /// <summary>
        /// ИД инстанса плагина.
        /// </summary>
        public Guid PluginId { get; set; }

        /// <summary>
        /// Активация доставки.
        /// </summary>
        public bool? IsActivated { get; set; }
    }
}
