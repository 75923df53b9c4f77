/*
 * Backs a plugin settings window: it loads the stored settings, copies them into separately
 * editable properties, and offers accept and cancel commands that receive the window to close.
 * Fields are edited through on-screen input. InsertMinutes and InsertDeliverySource minimize the
 * window, show a numeric dialog or keyboard through the view manager for the field named by the
 * caller's source string, then maximize the window again. Accept saves a fresh settings object
 * built from the edited properties and closes only if the configuration service reports success.
 * Cancel just closes. Disposal ends the settings subscription and clears Settings.
 */
using Autofac;
using MiniCallCenter.App.Wpf.Extension;
using MiniCallCenter.App.Wpf.Interface;
using MiniCallCenter.App.Wpf.Model;
using MiniCallCenter.App.Wpf.Resource.Localization;
using Plugin.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Resto.Front.Api.Data.View;
using Resto.Front.Api.UI;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Widget = MiniCallCenter.App.Wpf.Resource.Localization.Widget;

namespace MiniCallCenter.App.Wpf.ViewModel
{
    public class WidgetSettingsViewModel : ReactiveObject, IDisposable
    {
        private readonly ReactiveCommand<Window, System.Reactive.Unit> _acceptSettingsCommand;
        private readonly ReactiveCommand<Window, System.Reactive.Unit> _cancelSettingsCommand;
        /// <summary>
        /// Holds the Settings subscription so Dispose(true) can end it.
        /// </summary>
        private readonly CompositeDisposable _disposable;
        private readonly IViewManager _viewManager;
        /// <summary>
        /// Guards Dispose(bool) so its work runs once, whether it is reached from Dispose or from
        /// the finalizer.
        /// </summary>
        private bool _disposedValue;

        [Reactive] public DrawingImage QrCode { get; set; }
        [Reactive] public PluginSettingsDto Settings { get; set; }
        [Reactive] public int MinutesToChangeStatus { get; set; }
        [Reactive] public int StepTimeTransferDelivery { get; set; }
        [Reactive] public int StepTimeTransferPreorder { get; set; }
        [Reactive] public string YandexEatSource { get; set; }
        [Reactive] public string DeliveryClubSource { get; set; }
        [Reactive] public string OwnDeliverySource { get; set; }
        [Reactive] public string OtherSource { get; set; }
        [Reactive] public bool IsEnableSoundNotification { get; set; }
        [Reactive] public WindowState WindowState { get; set; }
        public ICommand AcceptSettingsCommand => _acceptSettingsCommand;
        public ICommand CancelSettingsCommand => _cancelSettingsCommand;

        public WidgetSettingsViewModel(IViewManager viewManager)
        {
            _disposable = new CompositeDisposable();

            // Starts maximized; the Insert methods minimize the window only while an input dialog
            // is open and restore this state afterwards.
            WindowState = System.Windows.WindowState.Maximized;
            _viewManager = viewManager;
            var configurationService = ServiceProvider.Container.Resolve<IConfigurationService>();

            // The subscription is made before Settings is assigned below, so the loaded settings
            // pass through here and fill the editable properties. The initial null value and the
            // null set during disposal are filtered out. The QR image is rebuilt on each non-null
            // Settings.
            this.WhenAnyValue(x => x.Settings)
                .Where(x => x != null)
                .Subscribe(model =>
                {

                    MinutesToChangeStatus = model.MinutesToChangeStatus;
                    YandexEatSource = model.YandexEatSource;
                    DeliveryClubSource = model.DeliveryClubSource;
                    OwnDeliverySource = model.OwnDeliverySource;
                    OtherSource = model.OtherSource;
                    IsEnableSoundNotification = model.IsEnableSoundNotification;
                    StepTimeTransferDelivery = model.StepTimeTransferDelivery;
                    StepTimeTransferPreorder = model.StepTimeTransferPreorder;
                    QrCode = Setting.LinkQrCode.GetQrCode(72);
                })
                .DisposeWith(_disposable);

            Settings = configurationService.GetPluginSettings();

            _acceptSettingsCommand = ReactiveCommand.Create<Window>(w =>
            {
                // A new object is built rather than editing Settings, so only these eight fields
                // are saved, and Settings keeps the values it was loaded with.
                var setting = new PluginSettingsDto
                {
                    OtherSource = OtherSource,
                    DeliveryClubSource = DeliveryClubSource,
                    OwnDeliverySource = OwnDeliverySource,
                    YandexEatSource = YandexEatSource,
                    IsEnableSoundNotification = IsEnableSoundNotification,
                    MinutesToChangeStatus = MinutesToChangeStatus,
                    StepTimeTransferPreorder = StepTimeTransferPreorder,
                    StepTimeTransferDelivery = StepTimeTransferDelivery,
                };

                // If Save returns false, the window stays open and the edits are kept.
                if (configurationService.Save(setting))
                    w.Close();
            });

            _cancelSettingsCommand = ReactiveCommand.Create<Window>(w =>
            {
                w.Close();
            });
        }

        /// <summary>
        /// The finalizer path skips disposing the subscription and only clears Settings.
        /// </summary>
        ~WidgetSettingsViewModel()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void InsertMinutes(string source)
        {
            WindowState = System.Windows.WindowState.Minimized;

            // Matching is a case-insensitive substring test on the caller's text, e.g.
            // "stepTimeTransferDeliveryBox" selects the delivery step. The checks are independent,
            // so a source matching several names opens several dialogs in turn, and one matching
            // none only toggles the window state.
            if (source.ToLower().Contains("StepTimeTransferDelivery".ToLower()))
                if (_viewManager.ShowInputDialog("", InputDialogTypes.Numbers, StepTimeTransferDelivery) is NumberInputDialogResult i)
                    StepTimeTransferDelivery = i.Number;

            if (source.ToLower().Contains("StepTimeTransferPreorder".ToLower()))
                if (_viewManager.ShowInputDialog("", InputDialogTypes.Numbers, StepTimeTransferPreorder) is NumberInputDialogResult i)
                    StepTimeTransferPreorder = i.Number;

            if (source.ToLower().Contains("MinutesToChangeStatus".ToLower()))
                if (_viewManager.ShowInputDialog("", InputDialogTypes.Numbers, MinutesToChangeStatus) is NumberInputDialogResult i)
                    MinutesToChangeStatus = i.Number;

            WindowState = System.Windows.WindowState.Maximized;
        }

        public void InsertDeliverySource(string source)
        {
            WindowState = System.Windows.WindowState.Minimized;

            // Uses the same substring matching as InsertMinutes. The keyboard opens seeded with
            // the field's current value, and its returned text replaces the field.
            if (source.ToLower().Contains("YandexSourceTextBox".ToLower()))
                YandexEatSource = _viewManager.ShowKeyboard(Widget.KeyboardTitleYandex, YandexEatSource);

            if (source.ToLower().Contains("DeliveryClubSourceTextBox".ToLower()))
                DeliveryClubSource = _viewManager.ShowKeyboard(Widget.KeyboardTitleDelivery, DeliveryClubSource);

            if (source.ToLower().Contains("OwnDeliverySourceTextBox".ToLower()))
                OwnDeliverySource = _viewManager.ShowKeyboard(Widget.KeyboardTitleOwn, OwnDeliverySource);

            if (source.ToLower().Contains("OtherSourceTextBox".ToLower()))
                OtherSource = _viewManager.ShowKeyboard(Widget.KeyboardTitleOther, OtherSource);

            WindowState = System.Windows.WindowState.Maximized;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _disposable?.Dispose();
                }

                // Runs on both paths; the Where filter in the constructor then ignores this null.
                Settings = null;
                _disposedValue = true;
            }
        }
    }
}
