using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DalroFen.ApiClients.Solvonor.Dto
{
    /// <summary>
    /// Members follow the order's life, from New (0) through Bill (1) and Closed (2) to Deleted
    /// (3); any numeric comparison relies on this order.
    /// </summary>
    public enum VelreniaOrderStatus
    {
        /// <summary>
        /// Создан, продолжается работа
        /// </summary>
        New,
        /// <summary>
        /// Счет выбит, ответ с чеком сформирован
        /// </summary>
        Bill,
        /// <summary>
        /// Закрыт с честью, расплатились
        /// </summary>
        Closed,
        /// <summary>
        /// Заказ удалён, больше не возможно работать
        /// </summary>
        Deleted
    }

    /// <summary>
    /// TakeOut is 0, so an unset ServingType reads as TakeOut.
    /// </summary>
    public enum ServingType
    {
        TakeOut,
        DineIn
    }
}
