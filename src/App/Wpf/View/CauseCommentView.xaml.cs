/*
 * Code-behind for a ReactiveUI view that shows an order number and a cancel-reason comment, with
 * back and cancel-order buttons bound to view model commands. Each activation rebuilds the
 * DataContext, command and two-way text bindings and a click handler on the comment box, and
 * deactivation disposes all of them.
 */
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Input;
using MiniCallCenter.App.Wpf.ViewModel;
using ReactiveUI;

namespace MiniCallCenter.App.Wpf.View;

public partial class CauseCommentView : IViewFor<CauseCommentViewModel>
{
    public CauseCommentView()
    {
        InitializeComponent();

        this.WhenActivated(d =>
        {
            this.WhenAnyValue(vm => vm.ViewModel).BindTo(this, v => v.DataContext).DisposeWith(d);
            this.BindCommand(ViewModel, vm => vm.NavigateBack, v => v.ButtonBackNavigate).DisposeWith(d);
            this.BindCommand(ViewModel, vm => vm.CancelOrderCommand, v => v.ButtonCancelOrder).DisposeWith(d);
            this.Bind(ViewModel, vm => vm.OrderNumber, v => v.OrderNumber.Text).DisposeWith(d);
            this.Bind(ViewModel, vm => vm.CauseComment, v => v.CauseComment.Text).DisposeWith(d);
            
            var inputComment = new MouseButtonEventHandler(
                delegate(object s, MouseButtonEventArgs e)
                {
                    ViewModel.InputComment();
                });
            // Passing true registers the handler even for presses that the text box has already
            // marked handled, so InputComment still runs when the box itself consumes the
            // left-button press.
            CauseComment.AddHandler(UIElement.MouseLeftButtonDownEvent, inputComment, true);
            // Removing the handler on deactivation stops a later activation from adding a second
            // copy, which would call InputComment twice per click.
            Disposable.Create(() => CauseComment.RemoveHandler(UIElement.MouseLeftButtonDownEvent, inputComment)).DisposeWith(d);
        });
    }

    public CauseCommentViewModel ViewModel { get; set; }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (CauseCommentViewModel)value;
    }
}
