/*
 * Serializable root item for a service product that carries an amount, pricing, an optional tax
 * percent and a list of periods. It extends the root item directly rather than the cooking item,
 * so it has no kitchen or cooking timestamps.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public interface IOrderServiceItem : IOrderServiceItemStub, IOrderRootItem, ISerializable
  {
    decimal Amount { get; }

    [NotNull]
    IProduct Product { get; }

    decimal Price { get; }

    decimal Cost { get; }

    decimal ResultSum { get; }

    /// <summary>
    /// Процент налога
    /// </summary>
    decimal? TaxPercent { get; }

    /// <summary>
    /// Периоды действия услуги
    /// </summary>
    IReadOnlyList<IOrderServiceItemPeriod> Periods { get; }
  }
}
