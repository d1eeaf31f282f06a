/*
 * Serializable combo applied to an order, tied to one guest by GuestId and to a source action by
 * SourceActionId, with name, amount and price.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public interface IOrderCombo : IOrderComboStub, ISerializable, IEntity
  {
    Guid SourceActionId { get; }

    string Name { get; }

    int Amount { get; }

    decimal Price { get; }

    Guid GuestId { get; }

    /// <summary>
    /// List of order root items grouped by combo groups.
    /// </summary>
    Dictionary<Guid, Guid> OrderRootItemsByGroups { get; }
  }
}
