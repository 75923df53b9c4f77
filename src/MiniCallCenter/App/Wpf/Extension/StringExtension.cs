using System.Linq;
using System.Windows.Media;
using QRCoder;

namespace MiniCallCenter.App.Wpf.Extension
{
    /// <summary>
    /// Расширения для string.
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// Входит ли значение в список, разделённый separator.
        /// </summary>
        /// <param name="list">Список.</param>
        /// <param name="separator">Разделитель.</param>
        /// <param name="value">Значение.</param>
        /// <returns>Значение есть в списке.</returns>
        public static bool Contains(this string list, char separator, string value)
        {
            return list != null && value != null && list.Split(separator).Any(s => s.Trim() == value);
        }

        /// <summary>
        /// QR-код текста.
        /// </summary>
        /// <param name="text">Текст.</param>
        /// <param name="size">Размер в точках.</param>
        /// <returns>Изображение QR-кода.</returns>
        public static DrawingImage GetQrCode(this string text, int size)
        {
            using var generator = new QRCodeGenerator();
            return new XamlQRCode(generator.CreateQrCode(text, QRCodeGenerator.ECCLevel.Q)).GetGraphic(new System.Windows.Size(size, size));
        }
    }
}
