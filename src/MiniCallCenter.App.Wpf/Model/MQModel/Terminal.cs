using System;

namespace MiniCallCenter.App.Wpf.Model.MQModel
{
    /// <summary>
    /// Сообщение регистрации терминала.
    /// </summary>
    public class Terminal
    {
        /// <summary>
        /// ИД терминала.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Организация терминала.
        /// </summary>
        public Organization Organization { get; set; }

        /// <summary>
        /// Плагин запущен.
        /// </summary>
        public bool IsStarted { get; set; }
    }

    public class Organization
    {
        /// <summary>
        /// ИД организации.
        /// </summary>
        public Guid Id { get; set; }
    }
}
