/*
 * Settings window that builds its own WidgetSettingsViewModel from the IViewManager it receives
 * and, on activation, uses it as DataContext. Left clicks on the source text boxes send the
 * clicked box's Name to InsertDeliverySource. Clicks on the minute and step boxes send it to
 * InsertMinutes. The view model learns which field to fill from the control name.
 */
using MiniCallCenter.App.Wpf.ViewModel;
using ReactiveUI;
using Resto.Front.Api;
using Resto.Front.Api.UI;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MiniCallCenter.App.Wpf.View
{
    /// <summary>
    /// Логика взаимодействия для WidgetSettingsView.xaml
    /// </summary>
    public partial class WidgetSettingsView : Window, IViewFor<WidgetSettingsViewModel>
    {
        #region Properties

        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(WidgetSettingsViewModel), typeof(WidgetSettingsView), new PropertyMetadata(null));

        /// <summary>
        /// The setter is private, but outside code can still replace the view model through either
        /// IViewFor interface, because the explicit implementations below forward to it.
        /// </summary>
        public WidgetSettingsViewModel ViewModel { get; private set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (WidgetSettingsViewModel)value;
        }

        #endregion
        #region Ctors
        WidgetSettingsViewModel IViewFor<WidgetSettingsViewModel>.ViewModel
        {
            get => ViewModel;
            set => ViewModel = value;
        }
        public WidgetSettingsView(IViewManager viewManager)
        {
            InitializeComponent();
            // Created before activation so the DataContext binding has a value on its first run.
            ViewModel = new WidgetSettingsViewModel(viewManager);
            this.WhenActivated(dispose => {
                this.WhenAnyValue(x => x.ViewModel).BindTo(this, x => x.DataContext).DisposeWith(dispose);
            });
            // Passing true for handledEventsToo makes the handler run even though TextBox marks
            // the left-button press as handled itself; without it these clicks would not arrive.
            MinutesToChangeStatus.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(NumbInputEvent), true);
            YandexSourceTextBox.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(StringInputEvent), true);
            DeliveryClubSourceTextBox.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(StringInputEvent), true);
            OwnDeliverySourceTextBox.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(StringInputEvent), true);
            OtherSourceTextBox.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(StringInputEvent), true);
            StepTimeTransferDelivery.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(NumbInputEvent), true);
            StepTimeTransferPreorder.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(NumbInputEvent), true);
        }

        /// <summary>
        /// The box's XAML name is the key, so renaming a box in XAML changes what the view model
        /// receives; senders that are not TextBoxes are ignored.
        /// </summary>
        private void StringInputEvent(object sender, MouseButtonEventArgs e)
        {
            if (sender is TextBox textBox)
                ViewModel.InsertDeliverySource(textBox.Name);
        }

        private void NumbInputEvent(object sender, MouseButtonEventArgs e)
        {
            if (sender is TextBox textBox)
                ViewModel.InsertMinutes(textBox.Name);
        }
        #endregion
    }
}
