/*
 * ReactiveUI binding converter that turns a bool into a Visibility, and offers itself with
 * affinity 10 only for bool-to-Visibility bindings.
 */
using System;
using System.Windows;
using ReactiveUI;

namespace MiniCallCenter.App.Wpf.Converters
{
    /// <summary>
    /// true - Visible, false - Collapsed
    /// </summary>
    public class TrueToVisibleConverter : IBindingTypeConverter
    {
        public int GetAffinityForObjects(Type fromType, Type toType) =>
            fromType == typeof(bool) && toType == typeof(Visibility) ? 10 : 0;

        public bool TryConvert(object from, Type toType, object conversionHint, out object result)
        {
            // Only a boxed true gives Visible; false, null or any other value gives Collapsed, so
            // conversion always reports success.
            result = from is true ? Visibility.Visible : Visibility.Collapsed;
            return true;
        }
    }
}
