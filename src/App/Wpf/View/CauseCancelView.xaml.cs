/*
 * Code-behind for a ReactiveUI view whose view model is held in a WPF dependency property, so it
 * can be set by binding or from code. On each activation the view copies its view model into
 * DataContext and binds the back button to NavigateBackCommand; both bindings are disposed on
 * deactivation.
 */
using System.Reactive.Disposables;
using System.Windows;
using MiniCallCenter.App.Wpf.ViewModel;
using ReactiveUI;

namespace MiniCallCenter.App.Wpf.View;

public partial class CauseCancelView : IViewFor<CauseCancelViewModel>
{
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(CauseCancelViewModel), typeof(CauseCancelView),
            new PropertyMetadata(null));

    public CauseCancelView()
    {
        InitializeComponent();
        this.WhenActivated(d =>
        {
            this.WhenAnyValue(x => x.ViewModel).BindTo(this, v => v.DataContext).DisposeWith(d);
            this.BindCommand(ViewModel, vm => vm.NavigateBackCommand, v => v.ButtonBackNavigate)
                .DisposeWith(d);
        });
    }

    public CauseCancelViewModel ViewModel
    {

        get => (CauseCancelViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        // Assigning an object that is not a CauseCancelViewModel throws InvalidCastException here.
        set => ViewModel = (CauseCancelViewModel)value;
    }
}
