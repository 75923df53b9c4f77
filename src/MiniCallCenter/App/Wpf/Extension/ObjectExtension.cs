/*
 * Serializes any object to JSON with Newtonsoft.Json and returns an empty string for null.
 */
using Newtonsoft.Json;

namespace MiniCallCenter.App.Wpf.Extension
{
    /// <summary>
    /// Расширения для object.
    /// </summary>
    public static class ObjectExtension
    {
        /// <summary>
        /// Сериализация объекта в строку.
        /// </summary>
        /// <param name="source">Объект.</param>
        /// <param name="formatting">Форматирование.</param>
        /// <returns>Строковое представление объекта.</returns>
        public static string ToJson(this object source, Formatting formatting = Formatting.Indented)
        {
            // Reference loops are skipped instead of raising an error, null members are written
            // out, and no reference metadata is added.
            var settings = new JsonSerializerSettings
            {
                Formatting = formatting,
                NullValueHandling = NullValueHandling.Include,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                PreserveReferencesHandling = PreserveReferencesHandling.None,
                ObjectCreationHandling = ObjectCreationHandling.Replace
            };

            // A null source gives an empty string rather than the JSON literal null.
            return source != null ? JsonConvert.SerializeObject(source, settings) : string.Empty;
        }
    }
}
