/*
 * Declares read-only access to a product, three integer amounts and two boolean flags; nothing
 * here relates the amounts.
 */
namespace Brarovo.Front.Api.V6Preview4.Data.Assortment
{
  public interface IChildModifier
  {
    IProduct Product { get; }

    bool AmountIndependentOfParentAmount { get; }

    int DefaultAmount { get; }

    bool HideIfDefaultAmount { get; }

    int MinimumAmount { get; }

    int MaximumAmount { get; }
  }
}
