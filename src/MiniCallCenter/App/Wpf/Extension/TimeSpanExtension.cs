using System;

namespace MiniCallCenter.App.Wpf.Extension
{
    /// <summary>
    /// Расширения для TimeSpan.
    /// </summary>
    public static class TimeSpanExtension
    {
        /// <summary>
        /// Изменение времени переноса на шаг, не меньше нуля.
        /// </summary>
        /// <param name="timeTransfer">Время переноса.</param>
        /// <param name="minutes">Шаг в минутах.</param>
        /// <returns>Новое время переноса.</returns>
        public static TimeSpan ChangeTimeTransfer(this TimeSpan timeTransfer, int minutes)
        {
            var result = timeTransfer.Add(TimeSpan.FromMinutes(minutes));
            return result > TimeSpan.Zero ? result : TimeSpan.Zero;
        }
    }
}
