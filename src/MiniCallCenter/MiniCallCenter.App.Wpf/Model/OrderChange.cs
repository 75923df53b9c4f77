using System;
using MiniCallCenter.App.Wpf.Helpers;
using ReactiveUI;

namespace MiniCallCenter.App.Wpf.Model
{
    public class OrderChange
    {
        /// <summary>
        /// Экран активации
        /// </summary>
        public IScreen Screen { get; set; }

        /// <summary>
        /// Тип обработки
        /// </summary>
        public OrderChangeTypeEnum Type { get; set; }

        /// <summary>
        /// Информация по заказу
        /// </summary>
        public OrderChangeInfo OrderInfo { get; set; }
    }

    public class OrderChangeInfo
    {
        /// <summary>
        /// Идентификатор заказа
        /// </summary>
        public Guid OrderId { get; set; }

        /// <summary>
        /// Идентификатор причины отказа
        /// </summary>
        public Guid CauseId { get; set; }
        
        /// <summary>
        /// Комментарий причины отказа
        /// </summary>
        public string CauseComment { get; set; }

        /// <summary>
        /// Высота контрола для скрина
        /// </summary>
        public double HeightControl { get; set; }
    }
}
