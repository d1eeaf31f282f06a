using System.Runtime.Serialization;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  /// <summary>
  /// Метод удаления элемента заказа
  /// </summary>
  public interface IDeletionMethod : ISerializable
  {
    /// <summary>
    /// Идентификатор
    /// </summary>
    string Id { get; }

    /// <summary>
    /// Тип списания
    /// </summary>
    IRemovalType RemovalType { get; }

    /// <summary>
    /// Комментарий к списанию
    /// </summary>
    string Comment { get; }
  }
}
