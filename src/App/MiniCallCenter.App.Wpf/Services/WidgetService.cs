/*
 * Registers this terminal with a message bus and shows or closes the widget window in response to
 * activation status messages. Start listens on two queues of the direct "Terminals" exchange, one
 * for this terminal's id and one for its organization's id, and sends both to StatusHandler. It
 * then publishes the terminal with IsStarted set to true on the "registrations" route; Stop
 * publishes it again with IsStarted false. StatusHandler opens a WidgetView only when none is
 * already open, and closes any open one on deactivation.
 */
using MessageBusClient;
using MessageBusClient.Enums;
using MessageBusClient.Models;
using MiniCallCenter.App.Wpf.Extension;
using MiniCallCenter.App.Wpf.Interface;
using MiniCallCenter.App.Wpf.Model.MQModel;
using MiniCallCenter.App.Wpf.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows;
using Serilog;
using Terminal = MiniCallCenter.App.Wpf.Model.MQModel.Terminal;

namespace MiniCallCenter.App.Wpf.Services
{
    public class WidgetService : IWidgetService, IDisposable
    {
        readonly ILogger _logger;
        readonly IPubSub _client;
        readonly Terminal _terminal;
        readonly Random _random = new();
        readonly CompositeDisposable _disposable = new();
        readonly ExchangeDeclareConfig _exchange = new("Terminals", ExchangeType.Direct, true, false);

        /// <summary>
        /// Tracks whether the widget was last shown, so repeated activation messages do not re-run
        /// the open logic.
        /// </summary>
        private bool IsActivated { get; set; }

        public WidgetService(ILogger logger, IPubSub messageService)
        {
            _logger = logger;
            _client = messageService;
            _terminal = PluginContext.Operations.GetMQTerminal();
        }

        public void Start()
        {
            _terminal.IsStarted = true;

            _client.Subscribe<Status>(sp =>
            {
                sp.Exchange = _exchange;
                sp.Queue = $"status.terminal.{_terminal.Id}";
                // Both queues are auto-delete, so they are removed by the broker once this
                // consumer goes away.
                sp.AutoDelete = true;
            }, x => StatusHandler(x));

            _client.Subscribe<Status>(sp =>
            {
                sp.Exchange = _exchange;
                sp.Queue = $"status.organization.{_terminal.Organization.Id}";
                sp.AutoDelete = true;
            }, x => StatusHandler(x));

            _client.Publish(p =>
            {
                p.Exchange = _exchange;
                p.RouteKey = $"registrations";
            }, _terminal);
        }

        private void StatusHandler(IMessage<Status> message)
        {
            // A missing IsActivated value counts as deactivation.
            var status = message.Body.IsActivated ?? false;
            _logger.Information($"[D] Initialize dish list. Count position - {_random.Next(0, status ? message.Body.GetHashCode() : 0)}");

            if (status && !IsActivated)
            {
                Application.Current?.Dispatcher.Invoke(() =>
                {
                    // Checks the open windows first so that only a single WidgetView exists even
                    // if the flag and the windows are out of step.
                    if (Application.Current.Windows.Cast<Window>().FirstOrDefault(q => q.GetType().Equals(typeof(WidgetView))) is null)
                    {
                        var widget = new WidgetView();
                        widget.Show();
                        _logger.Information("Widget is enabled");
                    }
                });
                IsActivated = status;
            }
            else if (!status)
            {
                // Deactivation runs on every inactive message, even if the widget is already
                // closed; closing a missing window is skipped by the null check.
                Application.Current?.Dispatcher.Invoke(() =>
                {
                    var widget = Application.Current.Windows.Cast<Window>().FirstOrDefault(q => q.GetType().Equals(typeof(WidgetView)));
                    widget?.Close();
                    IsActivated = status;
                    _logger.Information("Widget is disabled");
                });
            }
        }

        public void Stop()
        {
            _terminal.IsStarted = false;
            _client.Publish(p =>
            {
                p.Exchange = _exchange;
                p.RouteKey = $"registrations";
            }, _terminal);
        }

        ~WidgetService()
        {
            Dispose();
        }

        public void Dispose()
        {
            // Disposal, including the finalizer path, publishes the stopped registration through
            // Stop before releasing subscriptions.
            Stop();
            _disposable?.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
