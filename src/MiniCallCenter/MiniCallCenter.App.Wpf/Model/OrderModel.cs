using System;
using System.Collections.ObjectModel;
using MiniCallCenter.App.Wpf.Interface;
using MiniCallCenter.App.Wpf.Helpers;
using ReactiveUI;

namespace MiniCallCenter.App.Wpf.Model
{
    public class OrderModel : ReactiveObject, IOrderModel
    {
        /// <summary>
        /// Статус доставки
        /// </summary>
        [ReactiveUI.Fody.Helpers.Reactive]
        public DeliveryOrderStatus Status { get; set; }

        /// <summary>
        /// Сумма заказа
        /// </summary>
        [ReactiveUI.Fody.Helpers.Reactive]
        public decimal OrderSum { get; set; }
            
        /// <summary>
        /// Статус оплаты заказа
        /// </summary>
        [ReactiveUI.Fody.Helpers.Reactive]
        public string PaymentStatus { get; set; }
            
        /// <summary>
        /// Тип доставки
        /// </summary>
        [ReactiveUI.Fody.Helpers.Reactive]
        public string DeliveryType { get; set; }
        
        /// <summary>
        /// Источник заказа
        /// </summary>
        [ReactiveUI.Fody.Helpers.Reactive]
        public string DeliverySource { get; set; }

        /// <summary>
        /// Доставка собственная
        /// </summary>
        [ReactiveUI.Fody.Helpers.Reactive]
        public bool IsOwnDelivery { get; set; }
        
        /// <summary>
        /// Дата создания
        /// </summary>
        [ReactiveUI.Fody.Helpers.Reactive]
        public DateTime CreateTimeOrder { get; set; }

        /// <summary>
        /// Зона доставки
        /// </summary>
        [ReactiveUI.Fody.Helpers.Reactive]
        public string DeliveryZone { get; set; }
        
        /// <summary>
        /// Комментарий
        /// </summary>
        [ReactiveUI.Fody.Helpers.Reactive]
        public string Comment { get; set; }

        /// <summary>
        /// Номер заказа
        /// </summary>
        [ReactiveUI.Fody.Helpers.Reactive]
        public int OrderNumber { get; set; }

        /// <summary>
        /// Длительность
        /// </summary>
        [ReactiveUI.Fody.Helpers.Reactive]
        public TimeSpan Duration { get; set; }

        /// <summary>
        /// Шаг перевода предзаказа
        /// </summary>
        [ReactiveUI.Fody.Helpers.Reactive]
        public int StepTimeTransfer { get; set; }
        
        /// <summary>
        /// Идентификатор заказа
        /// </summary>
        [ReactiveUI.Fody.Helpers.Reactive]
        public Guid OrderId { get; set; }

        /// <summary>
        /// Список блюд
        /// </summary>
        [ReactiveUI.Fody.Helpers.Reactive]
        public ObservableCollection<OrderDishDto> DishList { get; set; }
        
        
        [ReactiveUI.Fody.Helpers.Reactive]
        public TimeSpan TimeTransfer { get; set; }

        [ReactiveUI.Fody.Helpers.Reactive]
        public DateTime ExpectedDeliverTime { get; set; }

        public OrderModel()
        {
            DishList = new ObservableCollection<OrderDishDto>();
        }
    }
}
