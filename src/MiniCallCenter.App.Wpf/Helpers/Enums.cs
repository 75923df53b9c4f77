namespace MiniCallCenter.App.Wpf.Helpers
{
    /// <summary>
    /// Статус заказа в виджете
    /// </summary>
    public enum DeliveryOrderStatus
    {
        New,
        Pending,
        Overdue
    }

    /// <summary>
    /// Тип обработки заказа
    /// </summary>
    public enum OrderChangeTypeEnum
    {
        Confirm,
        Cancel,
        ToSettingInfo,
        HasProblem,
        BackofficeCancel
    }
}
