/*
 * Serializable read-only view of an order's coupon and its applied manual condition identifiers, a
 * list marked never null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public interface IBraratroCard51OrderInfo : ISerializable
  {
    string Coupon { get; }

    [NotNull]
    IReadOnlyList<Guid> AppliedManualConditions { get; }
  }
}
