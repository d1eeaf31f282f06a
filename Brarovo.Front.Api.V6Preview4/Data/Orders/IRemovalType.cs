using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Data.Common;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  /// <summary>
  /// Тип списания
  /// </summary>
  public interface IRemovalType : ISerializable, IEntity
  {
    /// <summary>
    /// Название типа списания
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Место использования типа списания
    /// </summary>
    WriteoffType WriteoffType { get; }

    /// <summary>
    /// Нужно ли обязательно заполнять комментарий при использовании данного типа списания
    /// </summary>
    bool CommentRequired { get; }
  }
}
