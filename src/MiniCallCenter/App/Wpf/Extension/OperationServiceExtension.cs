using MiniCallCenter.App.Wpf.Model.MQModel;
using Resto.Front.Api;

namespace MiniCallCenter.App.Wpf.Extension
{
    /// <summary>
    /// Расширения для IOperationService.
    /// </summary>
    public static class OperationServiceExtension
    {
        /// <summary>
        /// Этот терминал для шины: терминал iikoFront и его ресторан как организация.
        /// </summary>
        /// <param name="operations">Экземпляр IOperationService.</param>
        /// <returns>Терминал.</returns>
        public static Terminal GetMQTerminal(this IOperationService operations)
        {
            return new Terminal
            {
                Id = operations.GetHostTerminal().Id,
                Organization = new Organization { Id = operations.GetHostRestaurant().Id }
            };
        }
    }
}
