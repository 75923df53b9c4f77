/*
 * WPF value converter that wraps a list order in a new CardViewModel for its card. Any value that
 * is not an IOrderModel, null included, becomes null, and converting back throws
 * NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using MiniCallCenter.App.Wpf.Interface;
using MiniCallCenter.App.Wpf.ViewModel;

namespace MiniCallCenter.App.Wpf.Converters
{
    /// <summary>
    /// Карточка для заказа из списка виджета
    /// </summary>
    public class OrderToCardConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is IOrderModel order ? new CardViewModel { Order = order } : null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
