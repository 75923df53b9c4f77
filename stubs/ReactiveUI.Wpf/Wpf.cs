// Stand-in for ReactiveUI.WPF (not served here): activation of WPF views and RoutedViewHost.
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://reactiveui.net", "ReactiveUI")]

namespace ReactiveUI
{
    /// <summary>
    /// Activates a FrameworkElement on Loaded and deactivates it on Unloaded.
    /// </summary>
    public class ActivationForViewFetcher : IActivationForViewFetcher
    {
        public int GetAffinityForView(Type view) => typeof(FrameworkElement).IsAssignableFrom(view) ? 10 : 0;

        public IObservable<bool> GetActivationForView(IActivatableView view)
        {
            if (view is not FrameworkElement element)
                return Observable.Empty<bool>();

            var loaded = Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(
                h => element.Loaded += h, h => element.Loaded -= h).Select(_ => true);
            var unloaded = Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(
                h => element.Unloaded += h, h => element.Unloaded -= h).Select(_ => false);
            return loaded.Merge(unloaded).StartWith(element.IsLoaded).DistinctUntilChanged();
        }
    }

    /// <summary>
    /// Shows the view that the ViewLocator resolves for the router's current view model.
    /// </summary>
    public class RoutedViewHost : ContentControl
    {
        public static readonly DependencyProperty RouterProperty = DependencyProperty.Register(
            nameof(Router), typeof(RoutingState), typeof(RoutedViewHost),
            new PropertyMetadata(null, (o, e) => ((RoutedViewHost)o).Follow((RoutingState)e.NewValue)));

        private readonly SerialDisposable _subscription = new();

        public RoutingState Router
        {
            get => (RoutingState)GetValue(RouterProperty);
            set => SetValue(RouterProperty, value);
        }

        private void Follow(RoutingState router)
        {
            _subscription.Disposable = router?.CurrentViewModel.Subscribe(viewModel =>
            {
                var view = viewModel == null ? null : ViewLocator.Current.ResolveView(viewModel);
                if (view != null)
                    view.ViewModel = viewModel;
                Content = view;
            });
        }
    }
}

namespace ReactiveUI.Wpf
{
    /// <summary>
    /// Found by ReactiveUI by its name when it initializes: registers the WPF activation.
    /// </summary>
    public class Registrations : IWantsToRegisterStuff
    {
        public void Register(Action<Func<object>, Type> registerFunction) =>
            registerFunction(() => new ActivationForViewFetcher(), typeof(IActivationForViewFetcher));
    }
}
