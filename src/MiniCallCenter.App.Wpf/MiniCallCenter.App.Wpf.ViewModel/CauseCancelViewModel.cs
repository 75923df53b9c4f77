/*
 * Shows the visible cancellation causes for one order and routes to the screen that collects
 * details for the chosen one. Causes come from the resolved ICauseService as a DynamicData change
 * stream, are filtered on IsVisible and bound into DeliveryCancelCauses, which NavigateToCause
 * then searches by name. A cause whose name contains the localized no-dish text leads to
 * CauseNoDishViewModel, and any other to CauseCommentViewModel. Both receive the same screen,
 * order and height. Every subscription and command created here is added to _disposable.
 */
namespace MiniCallCenter.App.Wpf.ViewModel
{
    using Interface;
    using Model;
    using Plugin.Extension;
    using ReactiveUI;
    using ReactiveUI.Fody.Helpers;
    using System;
    using System.Linq;
    using System.Reactive;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Windows.Input;
    using DynamicData;
    using DynamicData.Kernel;
    using DynamicData.Binding;

    public class CauseCancelViewModel : ReactiveObject, IRoutableViewModel
    {
        private readonly CompositeDisposable _disposable;
        private readonly ReactiveCommand<Unit, IRoutableViewModel> _navigateBack;
        private readonly ReactiveCommand<string, IRoutableViewModel> _navigateToCause;
        private readonly IOrderModel _order;

        public CauseCancelViewModel(IScreen screen, IOrderModel order, double actualHeight)
        {
            _disposable = new CompositeDisposable();
            DeliveryCancelCauses = new ObservableCollectionExtended<DeliveryCancelCauseDto>();
            _order = order;
            // The segment embeds the order id, e.g. /Cause?42 for id 42; CardViewModel logs this
            // segment when it handles a navigate request.
            UrlPathSegment = $"/Cause?{order.OrderId}";
            HostScreen = screen;
            // The caller's actual height is kept and forwarded unchanged to whichever cause screen
            // is opened next.
            Height = actualHeight;
            OrderNumber = order.OrderNumber;

            this.WhenAnyValue(x => x.OrderNumber)
                .Where(q => q != default)
                .Subscribe(q => 
                    OrderNumber = q)
                .DisposeWith(_disposable);

            // Going back is allowed only while the host router's navigation stack has entries, and
            // this is re-evaluated whenever its Count changes.
            var canExecute = this.WhenAnyValue(x => x.HostScreen.Router.NavigationStack.Count)
                .Select(c => c > 0);

            _navigateBack = ReactiveCommand
                .CreateFromObservable(() => HostScreen.Router.NavigateBack.Execute(Unit.Default), canExecute)
                .DisposeWith(_disposable);

            // The parameter is a cause name supplied by the view, and the result is the view model
            // the router navigated to.
            _navigateToCause = ReactiveCommand
                .CreateFromObservable<string, IRoutableViewModel>(NavigateToCause)
                .DisposeWith(_disposable);

            // Causes with IsVisible false never enter DeliveryCancelCauses; DisposeMany disposes
            // removed items that implement IDisposable.
            ServiceProvider
                .Resolve<ICauseService>()
                .CauseListConnect()
                .Filter(q => q.IsVisible)
                .Bind(DeliveryCancelCauses)
                .DisposeMany()
                .Subscribe()
                .DisposeWith(_disposable);
        }

        [Reactive]
        public int OrderNumber
        {
            get;
            set;
        }

        [Reactive]
        public ObservableCollectionExtended<DeliveryCancelCauseDto> DeliveryCancelCauses
        {
            get;
            set;
        }

        [Reactive]
        public double Height
        {
            get;
            set;
        }

        public ICommand NavigateBackCommand => _navigateBack;

        public ICommand NavigateToCauseCommand => _navigateToCause;

        public string UrlPathSegment
        {
            get;
        }

        public IScreen HostScreen
        {
            get;
        }

        private IObservable<IRoutableViewModel> NavigateToCause(string causeName)
        {
            try
            {
                // This is a substring test, so the first cause whose Name contains causeName wins,
                // e.g. "Late" matches "Late delivery", and an empty string matches the first
                // cause; no match throws.
                var cause = DeliveryCancelCauses
                                .FirstOrDefault(q => q.Name.Contains(causeName))
                                ?? throw new ArgumentException("Не удалось получить причину отмены из списка доступных", "cause");

                return cause.Name.Contains(Wpf.Resource.Localization.Widget.CauseNoDish) 
                    ? HostScreen.Router.Navigate.Execute(new CauseNoDishViewModel(HostScreen, _order, cause, Height)) 
                    : HostScreen.Router.Navigate.Execute(new CauseCommentViewModel(HostScreen, _order, cause, Height));
            }
            catch (Exception ex)
            {
                // A missing cause or any other exception thrown above is logged as a warning, and
                // the method then returns null instead of an observable.
                PluginContext.Logger.Warning(ex, "Failed when trying to navigate to doing failure reasons: {ExMessage}", ex.Message);
            }

            return null;
        }
    }
}
