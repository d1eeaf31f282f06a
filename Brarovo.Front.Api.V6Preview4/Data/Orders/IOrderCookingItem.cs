/*
 * Serializable root item that is cooked, adding an amount, cooking and serving timestamps, an
 * optional comment, a course, an optional size and a never-null kitchen section. Product items and
 * compound items both extend it.
 */
using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;
using Brarovo.Front.Api.V6Preview4.Data.Organization.Sections;
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public interface IOrderCookingItem : IOrderRootItem, IOrderCookingItemStub, ISerializable
  {
    decimal Amount { get; }

    DateTime? CookingStartTime { get; }

    DateTime? CookingFinishTime { get; }

    TimeSpan? CookingTime { get; }

    DateTime? ServeTime { get; }

    [CanBeNull]
    IOrderCookingItemComment Comment { get; }

    OrderItemCourse Course { get; }

    [CanBeNull]
    IProductSize Size { get; }

    [NotNull]
    IRestaurantSection Kitchen { get; }
  }
}
