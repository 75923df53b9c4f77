/*
 * Collects a free-text comment for a chosen cancellation cause and publishes the cancel request
 * for the order. The comment is typed on a virtual keyboard opened by InputComment, and the cancel
 * command becomes executable only once the comment is non-empty. CancelOrder cancels nothing
 * itself: it pushes an OrderChange of type Cancel, with the order id, cause id, comment and
 * height, onto RxOrderHelper.ChangeOrder.
 */
namespace MiniCallCenter.App.Wpf.ViewModel
{
    using MiniCallCenter.App.Helpers;
    using Interface;
    using Model;
    using ReactiveUI;
    using ReactiveUI.Fody.Helpers;
    using System;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Wpf.Resource.Localization;
    using VirtualKeyboardControl;

    public class CauseCommentViewModel : ReactiveObject, IRoutableViewModel
    {
        private readonly CompositeDisposable _disposable = new CompositeDisposable();
        private readonly ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> _cancelOrder;
        private readonly DeliveryCancelCauseDto _cause;
        private readonly ReactiveCommand<System.Reactive.Unit, IRoutableViewModel> _navigateBack;
        private readonly IOrderModel _order;

        public CauseCommentViewModel(IScreen screen, IOrderModel order, DeliveryCancelCauseDto cause, double actualHeight)
        {
            HostScreen = screen;
            _order = order;
            _cause = cause;
            OrderNumber = order.OrderNumber;
            Height = actualHeight;
            UrlPathSegment = $"/CauseComment?{order.OrderId}";

            _navigateBack = ReactiveCommand
                .CreateFromObservable(() => HostScreen.Router.NavigateBack.Execute(System.Reactive.Unit.Default), this.WhenAnyValue(x => x.HostScreen.Router.NavigationStack.Count).Select(c => c > 0))
                .DisposeWith(_disposable);

            // A null or empty CauseComment keeps the command disabled, while any non-empty text,
            // even whitespace, enables it.
            _cancelOrder = ReactiveCommand
                .Create(CancelOrder, this.WhenAnyValue(x => x.CauseComment).Select(x => !string.IsNullOrEmpty(x)))
                .DisposeWith(_disposable);
        }

        public ICommand NavigateBack => _navigateBack;

        public ICommand CancelOrderCommand => _cancelOrder;

        [Reactive]
        public int OrderNumber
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

        [Reactive]
        public string CauseComment
        {
            get;
            set;
        }

        public string UrlPathSegment
        {
            get;
        }

        public IScreen HostScreen
        {
            get;
        }

        public void InputComment()
        {
            // The widget is reported closed before the keyboard opens and reported open again
            // after it returns.
            RxWindowHelper
                .WidgetOpenStatus
                .OnNext(false);

            // Dispatcher.Invoke runs the keyboard on the UI thread and blocks until the delegate
            // returns, so the reopen signal below follows the input.
            Application.Current.Dispatcher.Invoke(() =>
            {
                IVirtualKeyboard keyboard = GetKeyboardService.GetKeyboard();
                // The current comment is the keyboard's starting text and is replaced by whatever
                // the keyboard returns.
                CauseComment = keyboard.ShowKeyboard(CauseComment);
            });

            RxWindowHelper
                .WidgetOpenStatus
                .OnNext(true);
        }

        private void CancelOrder()
        {
            // The order is identified only by its id, and the received height is forwarded as
            // HeightControl.
            RxOrderHelper.ChangeOrder.OnNext(new OrderChange
            {
                Screen = HostScreen,
                Type = Wpf.Helpers.OrderChangeTypeEnum.Cancel,
                OrderInfo = new OrderChangeInfo
                {
                    CauseComment = CauseComment,
                    OrderId = _order.OrderId,
                    CauseId = _cause.Id,
                    HeightControl = Height
                }
            });
        }
    }
}
