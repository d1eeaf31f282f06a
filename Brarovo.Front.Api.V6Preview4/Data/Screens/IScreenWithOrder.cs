using System.Runtime.Serialization;

namespace Brarovo.Front.Api.V6Preview4.Data.Screens
{
    using Brarovo.Front.Api.V6Preview4.Data.Orders;

    /// <summary>
    /// Экран, содержащий заказ.
    /// </summary>
    public interface IScreenWithOrder : IScreen, ISerializable
    {
        /// <summary>
        /// Заказ.
        /// </summary>
        IOrder Order { get; }
    }
}
