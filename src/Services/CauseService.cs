/*
 * Keeps an observable list of delivery cancel causes, rebuilt from the operation service on Start
 * and again whenever the notification service reports a change to any cancel cause. Each rebuild
 * clears the list, adds every named cause, marks hidden any cause whose name contains the
 * postponement text, and appends virtual entries for postponement and missing dish when no real
 * cause matches them. Virtual entries borrow the Id of the first cause whose name contains the
 * delete-data text. If that cause is absent, the rebuild stops and the failure is only logged.
 * Name lookups fall back to a virtual entry built the same way, and subscribers follow list
 * changes through CauseListConnect.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using Newtonsoft.Json;
using Resto.Front.Api;
using Resto.Front.Api.Data.Common;
using DynamicData;
using MiniCallCenter.App.Wpf.Extension;
using MiniCallCenter.App.Wpf.Interface;
using MiniCallCenter.App.Wpf.Model;
using MiniCallCenter.App.Wpf.Resource.Localization;
using Serilog;

namespace MiniCallCenter.App.Wpf.Services
{
    public class CauseService : ICauseService, IDisposable
    {
        private readonly SourceList<DeliveryCancelCauseDto> _cancelCauses = new SourceList<DeliveryCancelCauseDto>();
        private readonly IOperationService _operationService;
        private readonly INotificationService _notificationService;
        private readonly ILogger _logger;
        private readonly CompositeDisposable _disposable = new CompositeDisposable();

        public CauseService(IOperationService operationService,
            INotificationService notificationService,
            ILogger logger)
        {
            _operationService = operationService;
            _notificationService = notificationService;
            _logger = logger;
            // The subscription lives in _disposable so that Dispose ends it; the event args are
            // ignored and the whole list is reloaded.
            _notificationService.DeliveryCancelCauseChanged.Subscribe(CauseChange).DisposeWith(_disposable);
        }

        private void CauseChange(EntityChangedEventArgs<Resto.Front.Api.Data.Brd.IDeliveryCancelCause> eventArgs)
        {
            Initialize();
        }

        private void Initialize()
        {
            try
            {
                // Clearing first keeps a reload triggered by a change notification from
                // duplicating entries.
                if (_cancelCauses.Items.Any())
                {
                    _cancelCauses.Clear();
                }

                // Causes with a null Name are dropped because every later match calls ToLower on
                // Name; matching is a case-insensitive substring test.
                _cancelCauses.AddRange(_operationService.GetDeliveryCancelCauses()
                    .Where(q => q.Name != null)
                    .Select(s => new DeliveryCancelCauseDto
                        {Id = s.Id, Name = s.Name, IsVisible = !s.Name.ToLower().Contains(Widget.CausePostponementOfDeliveryTime.ToLower())}));

                // With no real postponement cause, a hidden virtual one is added, while the
                // no-dish fallback below is added visible.
                if (_cancelCauses.Items.FirstOrDefault(q => q.Name.ToLower().Contains(Widget.CausePostponementOfDeliveryTime.ToLower())) == null)
                {
                    _cancelCauses.Add(GetVirtualCancelCause(Widget.CausePostponementOfDeliveryTime, false));
                }

                if (_cancelCauses.Items.FirstOrDefault(q => q.Name.ToLower().Contains(Widget.CauseNoDish.ToLower())) == null)
                {
                    _cancelCauses.Add(GetVirtualCancelCause(Widget.CauseNoDish, true));
                }

                _logger?.Information("Get {0} cancel cause:\r\n{1}", _cancelCauses.Count, _cancelCauses.Items.ToJson(Formatting.Indented));
            }
            catch (Exception x)
            {
                // If a virtual cause cannot be built, the real causes added before the throw stay
                // in the list without the virtual entries.
                _logger?.Error(x, "There was an error retrieving the list of cancellation reasons: {0}", x.Message);
            }
        }

        private DeliveryCancelCauseDto GetVirtualCancelCause(string cancelCauseName, bool isVisible)
        {
            try
            {
                // The virtual cause reuses this real cause's Id, so selecting it maps to an
                // existing cause.
                var defaultCancelCause = _cancelCauses.Items.FirstOrDefault(q => q.Name.ToLower().Contains(Widget.DeleteData.ToLower())) ?? throw new NullReferenceException($"Get default cancel cause with name [{Widget.DeleteData}] is failed");

                var result = new DeliveryCancelCauseDto
                {
                    Id = defaultCancelCause.Id,
                    Name = cancelCauseName,
                    IsVirtual = true,
                    IsVisible = isVisible
                };

                _logger?.Information("Create virtual cancel cause with name {0}:\r\n{1}", cancelCauseName, result.ToJson(Formatting.Indented));
                return result;
            }
            catch (Exception x)
            {
                _logger?.Error(x, x.Message);
                // Rethrowing lets the catch in Initialize end the whole rebuild.
                throw;
            }
        }

        public DeliveryCancelCauseDto GetCancelCause(string name)
        {
            // Returns the first case-insensitive substring match; name must not be null.
            var cause = _cancelCauses.Items.FirstOrDefault(q => q.Name.ToLower().Contains(name.ToLower()));
            if (cause == null)
            {
                // Unlike the virtual causes built in Initialize, this one is visible and is not
                // added to the list; the result is null when no delete-data cause exists.
                cause = _cancelCauses.Items.Where(q => q.Name.ToLower().Contains(Widget.DeleteData.ToLower())).Select(s => new DeliveryCancelCauseDto
                {
                    Id = s.Id,
                    Name = name,
                    IsVisible = true,
                    IsVirtual = true
                }).FirstOrDefault();
            }

            return cause;
        }

        public IObservable<IChangeSet<DeliveryCancelCauseDto>> CauseListConnect()
        {
            return _cancelCauses.Connect();
        }

        public void Start()
        {
            Initialize();
        }

        public void Stop()
        {
            // Disposing the SourceList completes the streams handed out by CauseListConnect.
            _cancelCauses.Dispose();
        }

        public void Dispose()
        {
            // Ending the change subscription first stops notifications from starting a rebuild on
            // the disposed list.
            _disposable.Dispose();
            _cancelCauses?.Dispose();
        }
    }
}
