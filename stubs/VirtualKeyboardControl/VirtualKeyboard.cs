// Stand-in for the maker's VirtualKeyboardControl (not published): a small WPF dialog with a text box
// that holds the given text and an OK button; it returns what was typed.
using System.Windows;
using System.Windows.Controls;

namespace VirtualKeyboardControl
{
    public interface IVirtualKeyboard
    {
        string ShowKeyboard(string text);
    }

    public static class GetKeyboardService
    {
        public static IVirtualKeyboard GetKeyboard() => new KeyboardDialog();
    }

    internal class KeyboardDialog : IVirtualKeyboard
    {
        public string ShowKeyboard(string text)
        {
            var textBox = new TextBox { Text = text ?? string.Empty, MinWidth = 400 };
            var ok = new Button { Content = "OK", IsDefault = true };
            var window = new Window
            {
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Topmost = true,
                Content = new StackPanel { Children = { textBox, ok } }
            };
            ok.Click += (_, _) => window.DialogResult = true;
            window.Loaded += (_, _) => textBox.Focus();
            return window.ShowDialog() == true ? textBox.Text : text;
        }
    }
}
