/*
 * Shows a QR code for the documentation link and lets the operator return to the previous screen;
 * the image is built once in the constructor and the back command follows the host router's stack.
 */
using MiniCallCenter.App.Wpf.Extension;
using MiniCallCenter.App.Wpf.Resource.Localization;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Media;

namespace MiniCallCenter.App.Wpf.ViewModel
{
    /// <summary>
    /// Ссылка на документацию(QrCode)
    /// </summary>
    public class DocumentationLinkViewModel : ReactiveObject, IRoutableViewModel
    {
        private readonly ReactiveCommand<System.Reactive.Unit, IRoutableViewModel> _navigateBack;

        [Reactive]
        public DrawingImage QrCode { get; set; }
        [Reactive]
        public double Height { get; set; }
        public System.Windows.Input.ICommand NavigateBack => _navigateBack;
        private readonly CompositeDisposable _disposable = new CompositeDisposable();

        public DocumentationLinkViewModel(IScreen screen, double actualHeight)
        {
            HostScreen = screen;
            Height = actualHeight;
            // Built once from Setting.LinkQrCode; nothing here rebuilds it if that setting changes
            // later.
            QrCode = Setting.LinkQrCode.GetQrCode(150);

            // Enabled only while the navigation stack is not empty; executing it returns to the
            // previous view.
            _navigateBack = ReactiveCommand.CreateFromObservable(() => HostScreen.Router.NavigateBack.Execute(),
                this.WhenAnyValue(x => x.HostScreen.Router.NavigationStack.Count).Select(c => c > 0)).DisposeWith(_disposable);
        }

        public string UrlPathSegment { get; }

        public IScreen HostScreen { get; }
    }
}
