/*
 * Serializable read-only view of an order, extending the stub, entity and versioned-entity
 * contracts. It exposes the totals FullSum, ResultSum and ProcessedPaymentsSum, plus guests, root
 * items, payments and combos, which are all marked never null. It also carries lifecycle status
 * and timestamps, staff, tables and cooking priority. Root items and combos refer back to guests
 * through their own Guest and GuestId members.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using Brarovo.Front.Api.V6Preview4.Data.Organization;
using Brarovo.Front.Api.V6Preview4.Data.Organization.Sections;
using Brarovo.Front.Api.V6Preview4.Data.Payments;
using Brarovo.Front.Api.V6Preview4.Data.Security;
using Brarovo.Front.Api.V6Preview4.Editors.Stubs;

namespace Brarovo.Front.Api.V6Preview4.Data.Orders
{
  public interface IOrder : IOrderStub, IEntity, IVersionedEntity, ISerializable
  {
    decimal FullSum { get; }

    decimal ResultSum { get; }

    IReadOnlyList<IDiscountItem> Discounts { get; }

    IReadOnlyList<Guid> CustomerIds { get; }

    [NotNull]
    IReadOnlyList<IOrderGuestItem> Guests { get; }

    [NotNull]
    IReadOnlyList<IOrderRootItem> Items { get; }

    [NotNull]
    IReadOnlyList<IPaymentItem> Payments { get; }

    OrderStatus Status { get; }

    DateTime OpenTime { get; }

    /// <summary>
    /// Nullable, unlike OpenTime, so an order can have no bill time; CloseTime and
    /// FiscalChequeNumber are nullable in the same way.
    /// </summary>
    DateTime? BillTime { get; }

    DateTime? CloseTime { get; }

    int? FiscalChequeNumber { get; }

    int Number { get; }

    IReadOnlyList<ITable> Tables { get; }

    IUser Waiter { get; }

    IUser Cashier { get; }

    bool IsBanquetOrder { get; }

    decimal ProcessedPaymentsSum { get; }

    int EstimatedGuestsCount { get; }

    /// <summary>
    /// Тип заказа (Зал, Доставка, ...)
    /// </summary>
    IOrderType OrderType { get; }

    /// <summary>
    /// Имя оригинала зарезервированного счета
    /// </summary>
    [CanBeNull]
    string OriginName { get; }

    DateTime? PricingTime { get; }

    /// <summary>
    /// Комбо, примененные к заказу
    /// </summary>
    [NotNull]
    IReadOnlyList<IOrderCombo> Combos { get; }

    /// <summary>
    /// Информация braratroCard 5.1.
    /// </summary>
    [NotNull]
    IBraratroCard51OrderInfo BraratroCard51Info { get; }

    bool WasPrepaid { get; }

    bool IsTopCookingPriority { get; }

    int CookingPriority { get; }
  }
}
