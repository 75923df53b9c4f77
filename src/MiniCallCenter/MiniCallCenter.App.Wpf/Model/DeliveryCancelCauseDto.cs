using System;

namespace MiniCallCenter.App.Wpf.Model
{
    /// <summary>
    /// Причина отмены доставки
    /// </summary>
    public class DeliveryCancelCauseDto
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Показывать в списке причин
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Причины нет в iikoFront, используется идентификатор другой причины
        /// </summary>
        public bool IsVirtual { get; set; }
    }
}
