/*
 * Serializable restaurant section entity that holds its tables, flags enabling item comments, item
 * grouping and kitchen courses, and an optional default order type. Cooking items and modifier
 * items each name one as their never-null kitchen.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using Brarovo.Front.Api.V6Preview4.Data.Orders;

namespace Brarovo.Front.Api.V6Preview4.Data.Organization.Sections
{
  public interface IRestaurantSection : ISerializable, IEntity
  {
    string Name { get; }

    IReadOnlyList<ITable> Tables { get; }

    bool OrderItemCommentsEnabled { get; }

    bool OrderItemsGroupingEnabled { get; }

    bool KitchenCoursesEnabled { get; }

    /// <summary>
    /// Тип заказа, используемый по умолчанию
    /// </summary>
    [CanBeNull]
    IOrderType DefaultOrderType { get; }
  }
}
