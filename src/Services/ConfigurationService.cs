/*
 * Loads and saves plugin settings as indented JSON in config.json under the plugin configs
 * directory, and publishes each settings object that is loaded or saved through the Settings
 * subject. A failed load, whether from a missing file, a null deserialization result or a parse
 * error, is logged and shown as a two-minute warning. In that case a default PluginSettingsDto is
 * returned and not published. Saving reports success as a bool instead of throwing. The settings
 * dialog opens modally on the WPF UI thread.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Resto.Front.Api;
using Resto.Front.Api.UI;
using MiniCallCenter.App.Wpf.Extension;
using MiniCallCenter.App.Wpf.Interface;
using MiniCallCenter.App.Wpf.Model;
using MiniCallCenter.App.Wpf.Resource.Localization;
using MiniCallCenter.App.Wpf.View;
using Serilog;

namespace MiniCallCenter.App.Wpf.Services
{
    public class ConfigurationService : IConfigurationService
    {
        /// <summary>
        /// A plain Subject replays nothing, so subscribers only receive settings pushed after they
        /// subscribe.
        /// </summary>
        public System.Reactive.Subjects.ISubject<PluginSettingsDto> Settings { get; } = new System.Reactive.Subjects.Subject<PluginSettingsDto>();
        private readonly string _configPath;
        private readonly ILogger _logger;
        private readonly IOperationService _operationService;

        public ConfigurationService(IPluginIntegrationService integrationService, IOperationService operationService, ILogger logger)
        {
            _logger = logger;
            _operationService = operationService;
            // The path is fixed at construction, so loads and saves always use the same file.
            _configPath = Path.Combine(integrationService.GetConfigsDirectoryPath(), "config.json");
        }

        public PluginSettingsDto GetPluginSettings()
        {
            _logger.Information("Config path - {Path}", _configPath);
            try
            {
                if (File.Exists(_configPath))
                {
                    // A file whose JSON is null deserializes to null, which becomes a
                    // FileLoadException and is handled by the catch below.
                    var desSettings = JsonConvert.DeserializeObject<PluginSettingsDto>(File.ReadAllText(_configPath))
                        ?? throw new FileLoadException("Plugin settings file is empty", _configPath);
                    Settings.OnNext(desSettings);

                    return desSettings;
                }

                throw new FileNotFoundException("Could not find plugin settings file", _configPath);
            }
            catch (Exception e)
            {
                _logger.Warning(e, "Failed to load settings: {ExMessage}", e.Message);
                _operationService
                    .AddWarningMessage(ExceptionMessage.GetPluginSetting, 
                        "MiniCallCenter", TimeSpan.FromMinutes(2));

                return new PluginSettingsDto();
            }
        }

        public bool Save(PluginSettingsDto settings)
        {
            try
            {
                File.WriteAllText(_configPath, settings.ToJson(Formatting.Indented));
                // Settings are published only after the write succeeds, so a failed save notifies
                // no subscriber.
                Settings.OnNext(settings);
                _logger.Information("Plugin configuration saved successfully");
                return true;
            }
            catch (Exception e)
            {
                _logger.Warning(e, "Failed to save plugin configuration: {ExMessage}", e.Message);
                return false;
            }
        }

        public void ShowConfiguration(IViewManager viewManager)
        {
            // Invoke blocks the caller until the modal dialog closes, because ShowDialog returns
            // only then.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                var view = new WidgetSettingsView(viewManager);
                view.ShowDialog();
            });
        }
    }
}
