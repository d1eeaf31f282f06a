using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using Brarovo.Front.Api.V6Preview4.Data.Organization;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;

namespace Brarovo.Front.Api.V6Preview4.Data.Payments
{
  public interface IPaymentItem : IPaymentItemStub, ISerializable, IEntity
  {
    /// <summary>
    /// Sum is always set, while MinSum and MaxSum are nullable. Compare against those bounds only
    /// when they have values.
    /// </summary>
    decimal Sum { get; }

    /// <summary>
    /// Minimum sum. braratroCard extended payment only.
    /// </summary>
    decimal? MinSum { get; }

    /// <summary>
    /// Maximum sum. braratroCard extended payment only.
    /// </summary>
    decimal? MaxSum { get; }

    /// <summary>
    /// default(PaymentStatus) is New.
    /// </summary>
    PaymentStatus Status { get; }

    /// <summary>
    /// Дополнительные данные платежа.
    /// В настоящий момент используется только для платежей braratro.card
    /// и типа BonusCardPaymentData (нужно явное приведение типов: payment.AdditionalData as BonusCardPaymentData)
    /// </summary>
    [CanBeNull]
    object AdditionalData { get; }

    /// <summary>
    /// No null annotation, unlike AdditionalData and PointOfSale.
    /// </summary>
    IPaymentType Type { get; }

    /// <summary>
    /// Является ли платеж предварительным (для технических чеков)
    /// </summary>
    bool IsPreliminary { get; }

    /// <summary>
    /// IsExternal, IsProcessedExternally and IsPrepay are three separate flags, and none is derived
    /// from another here.
    /// </summary>
    bool IsExternal { get; }

    /// <summary>
    /// Указывает, был ли платеж проведен во внешней системе и теперь нужно только закрыть его в braratro.front.
    /// </summary>
    bool IsProcessedExternally { get; }

    /// <summary>
    /// Указывает, был ли внешний платеж проведен в качестве предоплаты или оплаты 
    /// </summary>
    bool IsPrepay { get; }

    /// <summary>
    /// The terminal through which the order that is contains this payment was closed. Null if the order close is performed remotely.
    /// </summary>
    [CanBeNull]
    IPointOfSale PointOfSale { get; }
  }
}
