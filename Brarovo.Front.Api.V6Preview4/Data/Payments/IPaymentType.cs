/*
 * Serializable payment type entity with a name, a kind, flags for combinability, enabled, hidden
 * and change display, an associated discount type, and a flag for whether an external payment
 * algorithm may process it.
 */
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using Brarovo.Front.Api.V6Preview4.Data.Orders;

namespace Brarovo.Front.Api.V6Preview4.Data.Payments
{
  public interface IPaymentType : ISerializable, IEntity
  {
    string Name { get; }

    bool IsCombinable { get; }

    PaymentTypeKind Kind { get; }

    bool IsEnabled { get; }

    bool IsHidden { get; }

    bool CanDisplayChange { get; }

    IDiscountType DiscountType { get; }

    /// <summary>
    /// Можно ли выполнять данный тип платежа внешним алгоритмом оплаты.
    /// </summary>
    bool CanBeExternalProcessed { get; }
  }
}
