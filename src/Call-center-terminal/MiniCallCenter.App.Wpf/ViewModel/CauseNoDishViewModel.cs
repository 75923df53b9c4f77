/*
 * Lets the operator mark which dishes of an order are missing and then cancel the order for the
 * chosen cause. The constructor copies the order's dishes and number into bindable properties. It
 * wires a back command to the host screen's router. It also builds a cancel command that is
 * enabled only while at least one dish is checked. Executing that command publishes a Cancel
 * change on RxOrderHelper.ChangeOrder, carrying the cause id, the order id, the stored height and
 * a JSON comment that lists the checked dish position ids.
 */
using DynamicData;
using DynamicData.Binding;
using MiniCallCenter.App.Helpers;
using MiniCallCenter.App.Wpf.Helpers;
using MiniCallCenter.App.Wpf.Interface;
using MiniCallCenter.App.Wpf.Model;
using MiniCallCenter.App.Wpf.Resource.Localization;
using Newtonsoft.Json;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace MiniCallCenter.App.Wpf.ViewModel
{
    /// <summary>
    /// Виды отмены, потом отмена с отсутствием блюд
    /// </summary>
    public class CauseNoDishViewModel : ReactiveObject, IRoutableViewModel
    {
        private readonly ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> _cancelOrder;
        /// <summary>
        /// Supplies the Id and the IsVirtual flag used when building the cancel message.
        /// </summary>
        private readonly DeliveryCancelCauseDto _cause;
        private readonly ReactiveCommand<System.Reactive.Unit, IRoutableViewModel> _navigateBack;
        private readonly CompositeDisposable _disposable = new CompositeDisposable();
        /// <summary>
        /// Source of OrderId and of the checked flags that GetCauseComment reads.
        /// </summary>
        private readonly IOrderModel _order;
        [Reactive]
        public ObservableCollectionExtended<OrderDishDto> DishList { get; set; }
        [Reactive]
        public int OrderNumber { get; set; }
        /// <summary>
        /// Passed along as HeightControl in the cancel message.
        /// </summary>
        [Reactive]
        public double Height { get; set; }
        public System.Windows.Input.ICommand NavigateBack => _navigateBack;
        public System.Windows.Input.ICommand CancelOrderCommand => _cancelOrder;
        public string UrlPathSegment { get; }

        public IScreen HostScreen { get; }

        public CauseNoDishViewModel(IScreen screen, IOrderModel order, DeliveryCancelCauseDto cause,
            double actualHeight)
        {
            HostScreen = screen;
            _order = order;
            _cause = cause;
            Height = actualHeight;
            // Fills DishList and OrderNumber from the order when it is not null; the cancel
            // pipeline below observes the DishList collection built here.
            this.WhenAnyValue(x => x._order)
                .Where(q => q != null)
                .Subscribe(d =>
                {
                    DishList = new ObservableCollectionExtended<OrderDishDto>(d.DishList);
                    OrderNumber = d.OrderNumber;
                });

            // Includes the order id, e.g. "/CauseNoDish?42" for OrderId 42.
            UrlPathSegment = $"/CauseNoDish?{order.OrderId}";

            // Enabled only while the router's navigation stack holds at least one entry; executing
            // it returns to the previous view.
            _navigateBack = ReactiveCommand.CreateFromObservable(() => HostScreen.Router.NavigateBack.Execute(),
                this.WhenAnyValue(x => x.HostScreen.Router.NavigationStack.Count).Select(c => c > 0)).DisposeWith(_disposable);

            //Разрешать команд применить причину только если выбрано хотя бы одна позиция для отмены в списке
            var cancelOrder = DishList.ToObservableChangeSet()
                .AutoRefreshOnObservable(x => x.WhenAnyValue(item => item.IsCheckedDish))
                .ToCollection()
                .Select(x => x.Any(item => item.IsCheckedDish));
            _cancelOrder = ReactiveCommand.Create(() => CancelOrder(), cancelOrder).DisposeWith(_disposable);
        }

        // Для отладки
        public CauseNoDishViewModel()
        {
            // Sample data for design-time display; HostScreen, the order, the cause and both
            // commands stay null here.
            DishList = new ObservableCollectionExtended<OrderDishDto>
            {
                new OrderDishDto
                {
                    Count = 2,
                    NameDish = "Очень длинное название для большрй пиццы с добавками на выбор",
                    PositionId = Guid.NewGuid(),
                    Price = 123,
                    Modifications = "сырный бортик, бекон, двойная начинка, сырный бортик, бекон, двойная начинка, сырный бортик, бекон, двойная начинка",
                    MeasuringUnitName = "120 г",
                    IsCheckedDish = true
                },
                new OrderDishDto
                {
                    Count = 3,
                    NameDish = "Test dish 3",
                    PositionId = Guid.NewGuid(),
                    Price = 1234,
                    Modifications = "сырный бортик, бекон, двойная начинка",
                    MeasuringUnitName = "120 г"
                },
                new OrderDishDto
                {
                    Count = 3,
                    NameDish = "Test dish 55555555",
                    PositionId = Guid.NewGuid(),
                    Price = 1234
                }
            };

            OrderNumber = 111111;
        }

        private void CancelOrder()
        {
            // The cancellation is handed off by publishing on the shared ChangeOrder stream rather
            // than performed here, and the host screen is sent with the change.
            RxOrderHelper.ChangeOrder.OnNext(new OrderChange
            {
                Screen = HostScreen,
                Type = OrderChangeTypeEnum.Cancel,
                OrderInfo = new OrderChangeInfo
                {
                    CauseComment = GetCauseComment(),
                    OrderId = _order.OrderId,
                    CauseId = _cause.Id,
                    HeightControl = Height
                }
            });
        }

        private string GetCauseComment()
        {
            // Checked flags are read from the order's own DishList, not from the DishList
            // property; with two checked dishes the JSON is
            // {"CancelDishGuid":["<guid1>","<guid2>"]}.
            var cause =
                new
                {
                    CancelDishGuid = _order.DishList.Where(q => q.IsCheckedDish).Select(s => s.PositionId)
                        .ToArray()
                };

            // A virtual cause gets the localized Widget.CauseNoDish text prepended to the JSON;
            // otherwise only the JSON is returned.
            return !_cause.IsVirtual
                ? JsonConvert.SerializeObject(cause)
                : Widget.CauseNoDish + JsonConvert.SerializeObject(cause);
        }
    }
}
