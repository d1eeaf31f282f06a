/*
 * Serializable top-level order entry tied to a never-null guest, with print time, item status, a
 * deleted flag, an optional deletion method and an optional waiter. Cooking items and service
 * items extend it.
 */
using System;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using Brarovo.Front.Api.V6Preview4.Data.Security;
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public interface IOrderRootItem : IOrderRootItemStub, IEntity, ISerializable
  {
    [NotNull]
    IOrderGuestItem Guest { get; }

    DateTime? PrintTime { get; }

    OrderItemStatus Status { get; }

    bool Deleted { get; }

    [CanBeNull]
    IDeletionMethod DeletionMethod { get; }

    [CanBeNull]
    IUser Waiter { get; }
  }
}
