using System;
using System.Reactive.Subjects;
using MiniCallCenter.App.Wpf.Interface;
using MiniCallCenter.App.Wpf.Model;

namespace MiniCallCenter.App.Helpers
{
    /// <summary>
    /// События заказов между карточками, виджетом и сервисом заказов
    /// </summary>
    public static class RxOrderHelper
    {
        public static Subject<OrderChange> ChangeOrder { get; } = new();
        public static Subject<Guid> NavigateOrder { get; } = new();
        public static Subject<OrderCountInfo> CountOrder { get; } = new();
        public static Subject<IOrderModel> UpdateOrderModel { get; } = new();
    }

    /// <summary>
    /// Открытие панели виджета
    /// </summary>
    public static class RxWindowHelper
    {
        public static Subject<bool> WidgetOpenStatus { get; } = new();
    }
}
