namespace MiniCallCenter.App.Wpf.Model
{
    /// <summary>
    /// Количество заказов
    /// </summary>
    public class OrderCountInfo
    {
        /// <summary>
        /// Все заказы
        /// </summary>
        public int AllOrderCount { get; set; }
        
        /// <summary>
        /// Новые заказы
        /// </summary>
        public int NewOrdersCount { get; set; }

        /// <summary>
        /// Просроченные заказы
        /// </summary>
        public int OverdueOrdersCount { get; set; }
        
        /// <summary>
        /// Ожидающие заказы
        /// </summary>
        public int PendingOrdersCount { get; set; }
    }
    
    /// <summary>
    /// Блюда заказа
    /// </summary>
    public class OrderDishDto : ReactiveUI.ReactiveObject
    {
        /// <summary>
        /// Идентификатор позиции
        /// </summary>
        [ReactiveUI.Fody.Helpers.Reactive]
        public System.Guid PositionId { get; set; }
        
        /// <summary>
        /// Отсутствие блюда
        /// </summary>
        [ReactiveUI.Fody.Helpers.Reactive]
        public bool IsCheckedDish { get; set; }
        
        /// <summary>
        /// Название блюда
        /// </summary>
        [ReactiveUI.Fody.Helpers.Reactive]
        public string NameDish { get; set; }
        
        /// <summary>
        /// Модификации
        /// </summary>
        [ReactiveUI.Fody.Helpers.Reactive]
        public string Modifications { get; set; }
        
        /// <summary>
        /// Количество
        /// </summary>
        [ReactiveUI.Fody.Helpers.Reactive]
        public decimal Count { get; set; }
        
        /// <summary>
        /// Единица измерения
        /// </summary>
        [ReactiveUI.Fody.Helpers.Reactive]
        public string MeasuringUnitName { get; set; }
        
        /// <summary>
        /// Цена
        /// </summary>
        [ReactiveUI.Fody.Helpers.Reactive]
        public decimal Price { get; set; }
    }
}
