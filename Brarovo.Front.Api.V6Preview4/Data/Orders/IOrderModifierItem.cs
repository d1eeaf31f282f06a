/*
 * Serializable modifier entity with a product and product group, an amount, pricing made of price,
 * cost, result sum and an optional tax percent, deletion state and a never-null kitchen section.
 * Product items, compound items and compound components each hold lists of these.
 */
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using Brarovo.Front.Api.V6Preview4.Data.Organization.Sections;
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public interface IOrderModifierItem : IOrderModifierItemStub, IEntity, ISerializable
  {
    IProduct Product { get; }

    IProductGroup ProductGroup { get; }

    decimal Amount { get; }

    decimal Price { get; }

    bool PricePredefined { get; }

    decimal Cost { get; }

    decimal ResultSum { get; }
    
    /// <summary>
    /// Процент налога на данном модификаторе.
    /// </summary>
    decimal? TaxPercent { get; }

    bool Deleted { get; }

    IDeletionMethod DeletionMethod { get; }

    [NotNull]
    IRestaurantSection Kitchen { get; }

    bool IsSeparate { get; }

    bool AmountIndependentOfParentAmount { get; }
  }
}
