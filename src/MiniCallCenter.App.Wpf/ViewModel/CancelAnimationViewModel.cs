using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace MiniCallCenter.App.Wpf.ViewModel
{
    public class CancelAnimationViewModel : ReactiveObject, IRoutableViewModel
    {
        /// <summary>
        /// Написание анимации отмены заказа
        /// </summary>
        /// <param name="screen">ViewModel того, кто открывает данную анимацию</param>
        /// <param name="orderNumber">Номер заказа</param>
        /// <param name="actualHeight">Высота заказа. Необходима, что бы анимация покрыла его целиком</param>
        public CancelAnimationViewModel(IScreen screen, int orderNumber, double actualHeight)
        {
            HostScreen = screen;
            Height = actualHeight;
            OrderNumber = string.Format(MiniCallCenter.App.Wpf.Resource.Localization.Widget.CancelAnimationText, orderNumber);
        }

        [Reactive] public string OrderNumber { get; set; }

        [Reactive] public double Height { get; set; }
        public string UrlPathSegment { get; } = "/cancelAnimation";
        public IScreen HostScreen { get; }
    }
}
