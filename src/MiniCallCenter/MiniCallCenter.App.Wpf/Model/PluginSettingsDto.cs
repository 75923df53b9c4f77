using Newtonsoft.Json;
using ReactiveUI;

namespace MiniCallCenter.App.Wpf.Model
{
    /// <summary>
    /// Настройки плагина
    /// </summary>
    public class PluginSettingsDto : ReactiveObject
    {
        /// <summary>
        /// Минуты до изменения статуса
        /// </summary>
        [JsonProperty]
        [ReactiveUI.Fody.Helpers.Reactive]
        public int MinutesToChangeStatus { get; set; }

        /// <summary>
        /// Источник заказов Яндекс Еды
        /// </summary>
        [JsonProperty]
        [ReactiveUI.Fody.Helpers.Reactive]
        public string YandexEatSource { get; set; }

        /// <summary>
        /// Источник заказов Delivery Club
        /// </summary>
        [JsonProperty]
        [ReactiveUI.Fody.Helpers.Reactive]
        public string DeliveryClubSource { get; set; }

        /// <summary>
        /// Источник собственной доставки
        /// </summary>
        [JsonProperty]
        [ReactiveUI.Fody.Helpers.Reactive]
        public string OwnDeliverySource { get; set; }

        /// <summary>
        /// Прочие источники
        /// </summary>
        [JsonProperty]
        [ReactiveUI.Fody.Helpers.Reactive]
        public string OtherSource { get; set; }

        /// <summary>
        /// Включено звуковое уведомление
        /// </summary>
        [JsonProperty]
        [ReactiveUI.Fody.Helpers.Reactive]
        public bool IsEnableSoundNotification { get; set; }

        /// <summary>
        /// Шаг перевода доставки
        /// </summary>
        [JsonProperty]
        [ReactiveUI.Fody.Helpers.Reactive]
        public int StepTimeTransferDelivery { get; set; }

        /// <summary>
        /// Шаг перевода предзаказа
        /// </summary>
        [JsonProperty]
        [ReactiveUI.Fody.Helpers.Reactive]
        public int StepTimeTransferPreorder { get; set; }

        public PluginSettingsDto()
        {
            MinutesToChangeStatus = 10;
            StepTimeTransferDelivery = 15;
            StepTimeTransferPreorder = 15;
        }
    }
}
