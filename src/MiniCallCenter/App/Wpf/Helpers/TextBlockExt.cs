/*
 * A TextBlock that, once loaded, cuts its text to CountChar characters and appends an ellipsis. A
 * CountChar of 0, the default, turns cutting off, and text set after loading is not cut.
 */
using System.Windows;
using System.Windows.Controls;

namespace MiniCallCenter.App.Wpf.Helpers
{
    /// <summary>
    /// Расширенный класс для TextBlock.
    /// </summary>
    public class TextBlockExt : TextBlock
    {
        /// <summary>
        /// Количество символов для отображения.
        /// </summary>
        public int CountChar
        {
            get => (int)GetValue(CountCharProperty);
            set => SetValue(CountCharProperty, value);
        }

        /// <summary>
        /// Свойство зависимости для отображения количества символов.
        /// </summary>
        public static readonly DependencyProperty CountCharProperty =
            DependencyProperty.Register("CountChar", typeof(int), typeof(TextBlockExt), new PropertyMetadata(0));

        /// <inheritdoc />
        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);
            Loaded += (_, _) =>
            {
                // Blank text and a zero limit are left alone. Example: a limit of 5 turns
                // "Margherita" into "Margh..."; text no longer than the limit stays as it is.
                if (!string.IsNullOrWhiteSpace(Text))
                {
                    if (CountChar != 0)
                    {
                        if (Text.Length > CountChar)
                        {
                            Text = Text.Substring(0, CountChar) + "...";
                        }
                    }
                }
            };
        }
    }
}
