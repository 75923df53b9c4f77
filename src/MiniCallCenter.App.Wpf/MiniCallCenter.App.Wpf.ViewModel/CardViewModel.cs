/*
 * Hosts the routed card area for one order: it acts as the IScreen, registers itself and a view
 * for each routed view model in the Splat resolver, and owns the RoutingState. Setting Order to a
 * non-null value pushes an OrderViewModel for that order. A request on RxOrderHelper.NavigateOrder
 * with a different order id resets the stack to its root entry, unless an accept or cancel
 * animation is on top.
 */
namespace MiniCallCenter.App.Wpf.ViewModel
{
    using MiniCallCenter.App.Helpers;
    using Interface;
    using ReactiveUI;
    using ReactiveUI.Fody.Helpers;
    using Splat;
    using System;
    using System.Linq;
    using System.Reactive.Concurrency;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using View;

    public class CardViewModel : ReactiveObject, IScreen
    {
        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        public CardViewModel()
        {
            // Registration runs first, so IScreen and every view mapping are in the resolver
            // before any navigation below can run.
            RegisterParts(Locator.CurrentMutable);
            Router = new RoutingState();

            // Each non-null assignment of Order, including a switch to another order, navigates
            // forward to a new OrderViewModel.
            this.WhenAnyValue(q => q.Order)
                .Where(q => q != null)
                .Subscribe((order) =>
                {
                    Router.Navigate.Execute(new OrderViewModel(this, order)).Subscribe();
                });

            // Requests for the order this card already shows are filtered out, and any other id
            // resets the card.
            RxOrderHelper
                .NavigateOrder
                .Where(q => q != Order.OrderId)
                .Subscribe((id) =>
                {
                    // The last stack entry is the view model currently displayed, and it is both
                    // logged and checked below.
                    var lastRoute = Router.NavigationStack.Last();
                    PluginContext.Logger.Information("Execute navigate {id} to {route}", id, lastRoute.UrlPathSegment);
                    // While an accept or cancel animation is on top, the reset is skipped so the
                    // animation stays on screen.
                    if (
#pragma warning disable S1125 // Boolean literals should not be redundant
                        lastRoute is AcceptAnimationViewModel || lastRoute is CancelAnimationViewModel
#pragma warning restore S1125 // Boolean literals should not be redundant
                    )
                        return;
                    // NavigateAndReset with the first stack entry clears the stack and leaves that
                    // root view model as its only entry.
                    Router.NavigateAndReset.Execute(Router.NavigationStack[0]).Subscribe();
                })
                .DisposeWith(_disposables);
        }

        [Reactive]
        public IOrderModel Order
        {
            get;
            set;
        }

        public RoutingState Router
        {
            get;
        }

        /// <summary>
        /// Views are registered as factories, so each resolution creates a new view, while IScreen
        /// is bound as a constant to this card.
        /// </summary>
        private void RegisterParts(IMutableDependencyResolver dependencyResolver)
        {
            dependencyResolver.RegisterConstant(this, typeof(IScreen));
            dependencyResolver.Register(() => new OrderView(), typeof(IViewFor<OrderViewModel>));
            dependencyResolver.Register(() => new CauseCancelView(), typeof(IViewFor<CauseCancelViewModel>));
            dependencyResolver.Register(() => new CauseCommentView(), typeof(IViewFor<CauseCommentViewModel>));
            dependencyResolver.Register(() => new CauseNoDishView(), typeof(IViewFor<CauseNoDishViewModel>));
            dependencyResolver.Register(() => new CancelAnimationView(), typeof(IViewFor<CancelAnimationViewModel>));
            dependencyResolver.Register(() => new DocumentationLinkView(), typeof(IViewFor<DocumentationLinkViewModel>));
            dependencyResolver.Register(() => new AcceptAnimationView(), typeof(IViewFor<AcceptAnimationViewModel>));
            dependencyResolver.Register(() => new WarningAnimationView(), typeof(IViewFor<WarningAnimationViewModel>));
        }
    }
}
