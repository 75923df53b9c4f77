using System;
using DynamicData;
using MiniCallCenter.App.Wpf.Model;
using Resto.Front.Api.UI;

namespace MiniCallCenter.App.Wpf.Interface
{
    /// <summary>
    /// Заказы, ожидающие подтверждения
    /// </summary>
    public interface IOrderService
    {
        IObservable<IChangeSet<IOrderModel, Guid>> OrderListConnect();
        void Start();
        void Stop();
    }

    /// <summary>
    /// Причины отмены доставки
    /// </summary>
    public interface ICauseService
    {
        IObservable<IChangeSet<DeliveryCancelCauseDto>> CauseListConnect();
        DeliveryCancelCauseDto GetCancelCause(string name);
        void Start();
        void Stop();
    }

    /// <summary>
    /// Настройки плагина
    /// </summary>
    public interface IConfigurationService
    {
        PluginSettingsDto GetPluginSettings();
        bool Save(PluginSettingsDto settings);
        void ShowConfiguration(IViewManager viewManager);
    }

    /// <summary>
    /// Регистрация терминала в шине и окно виджета
    /// </summary>
    public interface IWidgetService
    {
        void Start();
        void Stop();
    }
}
