using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  /// <summary>
  /// Deriving from ISerializable means every implementation must also supply GetObjectData.
  /// </summary>
  public interface IAppliedDiscountItem : ISerializable
  {
    IDiscountItem Discount { get; }
    decimal DiscountSum { get; }

    /// <summary>
    /// Сумма скидки по каждой позиции заказа
    /// </summary>
    IReadOnlyDictionary<Guid, decimal> DiscountSumByOrderItemId { get; }
  }
}
