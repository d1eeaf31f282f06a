/*
 * Declares a product with default, minimum and maximum integer amounts and an
 * AmountIndependentOfParentAmount flag.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Assortment
{
  public interface ISimpleModifier
  {
    IProduct Product { get; }

    bool AmountIndependentOfParentAmount { get; }

    int DefaultAmount { get; }

    int MinimumAmount { get; }

    int MaximumAmount { get; }
  }
}
