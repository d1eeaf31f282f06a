/*
 * Turns a front-end order into a VelreniaOrder DTO, and also converts restaurant sections and
 * order statuses. GetSolvonorOrderInfoFromBraratroOrder copies the order-level fields and calls
 * GetActiveOrderItems for the items. GetActiveOrderItems reads the applied discounts through the
 * static Operations field, flattens them into (order item id, amount) pairs and groups them by id.
 * Each non-deleted root item is then mapped according to its runtime type, and its modifiers
 * become nested items. Positive amounts for an item are summed into Discount and negative ones
 * into Extracharge. Operations must be assigned before any order that has items is converted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Helpers;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.Organization.Sections;

namespace DalroFen.Converters
{
    public static class FrontEntitiesConverter
    {
        /// <summary>
        /// Placeholder text used when the waiter, or a modifier's product, category or number, is
        /// missing.
        /// </summary>
        private const string NoData = "Н/Д";
        private static readonly decimal DefaultAmountForServiceItem = 1.0M;

        /// <summary>
        /// Read without a null check in GetActiveOrderItems(IOrder), so it must be set before
        /// orders with items are converted.
        /// </summary>
        internal static IOperationService Operations;

        /// <summary>
        /// A null order yields null. TableNumber is the first table's number, or 0 when there are
        /// no tables. PrepaySum adds only prepay payments whose status is Processed or New, and is
        /// 0 when Payments is null. An unmapped status makes ToDto throw.
        /// </summary>
        public static VelreniaOrder GetSolvonorOrderInfoFromBraratroOrder(this IOrder braratroOrder)
        {
            if (braratroOrder == null)
            {
                return null;
            }

            var orderItems = GetActiveOrderItems(braratroOrder);
            return new VelreniaOrder
            {
                Id = braratroOrder.Id,
                Revision = braratroOrder.Revision,
                Number = braratroOrder.Number.ToString(),
                TableNumber = braratroOrder.Tables?.FirstOrDefault()?.Number ?? 0,
                Status = ToDto(braratroOrder.Status),
                OpenTime = braratroOrder.OpenTime,
                Sum = braratroOrder.FullSum,
                SumAfterDiscount = braratroOrder.ResultSum,
                Waiter = braratroOrder.Waiter?.Name ?? NoData,
                WaiterId = braratroOrder.Waiter?.Id ?? Guid.Empty,
                CashierName = braratroOrder.Cashier?.Name,
                OriginName = braratroOrder.OriginName,
                Items = orderItems,
                PrepaySum = braratroOrder.Payments?.Where(payment =>
                        payment.IsPrepay
                        && (payment.Status is PaymentStatus.Processed or PaymentStatus.New))
                    .Sum(payment => payment.Sum) ?? 0,
                PrechequeTime = braratroOrder.BillTime
            };
        }

        /// <summary>
        /// A null or empty item list returns an empty array without touching Operations. Otherwise
        /// deleted items are dropped and the order's applied discounts are fetched.
        /// </summary>
        internal static VelreniaOrderItem[] GetActiveOrderItems(this IOrder source)
        {
            if (source.Items == null || source.Items.Count == 0)
            {
                return Array.Empty<VelreniaOrderItem>();
            }

            return GetActiveOrderItems(source.Items.Where(i => !i.Deleted), Operations.GetOrderAppliedDiscounts(source));
        }

        /// <summary>
        /// Grouping collects every amount for the same item id. For example, discounts of 10 and -5
        /// on item A become one group A {10, -5}. ToList runs the lazy GetFlatDiscounts once, so
        /// each item's lookup does not enumerate it again.
        /// </summary>
        internal static VelreniaOrderItem[] GetActiveOrderItems(IEnumerable<IOrderRootItem> items,
            IReadOnlyList<IAppliedDiscountItem> appliedDiscountItems)
        {
            var flatDiscounts = GetFlatDiscounts(appliedDiscountItems);
            var discountsGroupByOrderItemId = flatDiscounts
                .GroupBy(x => x.Key, y => y.Value)
                .ToList();
            return items
                .Select(item => ToVelreniaDto(item, discountsGroupByOrderItemId))
                .ToArray();
        }

        /// <summary>
        /// Cooking items take their own Amount. Product items take their sums directly. A compound
        /// item adds up the sums and discounts of its primary component and, when present, its
        /// secondary one, so halves costing 200 and 150 give a Sum of 350. An item that matches no
        /// case keeps only Id, plus Amount if it is a cooking item.
        /// </summary>
        private static VelreniaOrderItem ToVelreniaDto(IOrderRootItem orderItem,
            IList<IGrouping<Guid, decimal>> appliedDiscountItems)
        {
            var result = new VelreniaOrderItem
            {
                Id = orderItem.Id,
            };

            switch (orderItem)
            {
                case IOrderCookingItem cookingItem:
                    result.Amount = cookingItem.Amount;
                    switch (cookingItem)
                    {
                        case IOrderProductItem productItem:
                            result.ProductName = productItem.Product.GetProductName();
                            result.ProductCategory = productItem.Product.GetProductCategory();
                            result.ProductCode = productItem.Product.GetProductCode();
                            result.TaxPercent = productItem.TaxPercent ?? 0M;
                            result.SumAfterDiscount = productItem.ResultSum;
                            result.Sum = productItem.Cost;
                            // Modifiers stays null when GetActiveModifiers returns null.
                            result.Modifiers = productItem.GetActiveModifiers()
                                ?.Select(x => ToVelreniaDto(x, appliedDiscountItems))
                                .ToList();

                            FillDiscountAndExtracharge(result, productItem.Id, appliedDiscountItems);
                            break;

                        case IOrderCompoundItem compoundItem:
                            result.ProductName = compoundItem.PrimaryComponent.Product.GetProductName();
                            result.ProductCategory = compoundItem.PrimaryComponent.Product.GetProductCategory();
                            result.ProductCode = compoundItem.PrimaryComponent.Product.GetProductCode();
                            result.TaxPercent = compoundItem.PrimaryComponent.TaxPercent ?? 0M;

                            // FillOrderItemSums adds to the result, so the secondary component's
                            // sums stack on the primary's.
                            FillOrderItemSums(result, compoundItem.PrimaryComponent);
                            FillDiscountAndExtracharge(result, compoundItem.PrimaryComponent.Id,
                                appliedDiscountItems);

                            if (compoundItem.SecondaryComponent != null)
                            {
                                FillOrderItemSums(result, compoundItem.SecondaryComponent);
                                FillDiscountAndExtracharge(result, compoundItem.SecondaryComponent.Id,
                                    appliedDiscountItems);
                            }

                            result.Modifiers = compoundItem.GetActiveModifiers()
                                ?.Select(x => ToVelreniaDto(x, appliedDiscountItems))
                                .ToList();
                            
                            break;
                    }
                    break;
                
                case IOrderServiceItem serviceItem:
                    //в braratro амаунт отсутствует для сервисных позиций
                    result.Amount = DefaultAmountForServiceItem;
                    result.ProductName = serviceItem.Product.GetProductName();
                    result.ProductCategory = serviceItem.Product.GetProductCategory();
                    result.ProductCode = serviceItem.Product.GetProductCode();
                    result.TaxPercent = serviceItem.TaxPercent ?? 0M;
                    result.SumAfterDiscount = serviceItem.ResultSum;
                    result.Sum = serviceItem.Cost;
                    // A service item's discounts are looked up by the id of its first period. With
                    // no periods, no discount is added.
                    var servicePeriod = serviceItem.Periods?.FirstOrDefault();
                    if (servicePeriod != null)
                        FillDiscountAndExtracharge(result, servicePeriod.Id, appliedDiscountItems);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Splits the item's amounts by sign and returns the extra charge as a positive value. For
        /// example, {10, 3, -4} gives (13, 4). A zero amount counts toward neither.
        /// </summary>
        private static (decimal discount, decimal extracharge) GetDiscounts(Guid orderItemId, IEnumerable<IGrouping<Guid, decimal>> appliedDiscountItems)
        {
            var discountValues = GetDiscountValuesForItemId(orderItemId, appliedDiscountItems).ToList();
            decimal discount = discountValues
                .Where(x => x > 0)
                .Sum();
            decimal extracharge = discountValues
                .Where(x => x < 0)
                .Sum();
            return (discount, Math.Abs(extracharge));
        }

        /// <summary>
        /// Scans the groups one by one and yields the values of the group whose key matches.
        /// GroupBy makes the keys unique, so at most one group contributes.
        /// </summary>
        private static IEnumerable<decimal> GetDiscountValuesForItemId(Guid itemId,
            IEnumerable<IGrouping<Guid, decimal>> appliedDiscountItems)
        {
            foreach (var appliedDiscountItem in appliedDiscountItems)
            {
                if (appliedDiscountItem.Key != itemId) continue;

                foreach (var discountValue in appliedDiscountItem)
                {
                    yield return discountValue;
                }
            }
        }

        /// <summary>
        /// Adds instead of assigning, so a compound item collects the discounts of both components.
        /// </summary>
        private static void FillDiscountAndExtracharge(VelreniaOrderItem velreniaOrderItem, Guid orderItemId,
            IEnumerable<IGrouping<Guid, decimal>> appliedDiscountItems)
        {
            (decimal Discount, decimal Extracharge) discounts = GetDiscounts(orderItemId, appliedDiscountItems);
            velreniaOrderItem.Discount += discounts.Discount;
            velreniaOrderItem.Extracharge += discounts.Extracharge;
        }

        /// <summary>
        /// Adds the component's cost and result sum, plus those of its modifiers when it has any.
        /// </summary>
        private static void FillOrderItemSums(VelreniaOrderItem orderItem, IOrderCompoundItemComponent compoundItemComponent)
        {
            orderItem.SumAfterDiscount += compoundItemComponent.ResultSum;
            orderItem.Sum += compoundItemComponent.Cost;

            if (compoundItemComponent.Modifiers?.Count > 0)
            {
                orderItem.SumAfterDiscount += compoundItemComponent.Modifiers.Sum(m => m.ResultSum);
                orderItem.Sum += compoundItemComponent.Modifiers.Sum(m => m.Cost);
            }
        }

        /// <summary>
        /// Flattens each applied discount's per-item sums. The same item id can appear once for
        /// every discount that touches it.
        /// </summary>
        private static IEnumerable<KeyValuePair<Guid, decimal>> GetFlatDiscounts(
            IReadOnlyList<IAppliedDiscountItem> appliedDiscountItems)
        {
            foreach (var appliedDiscountItem in appliedDiscountItems)
            {
                foreach (var discountItem in appliedDiscountItem.DiscountSumByOrderItemId)
                {
                    yield return discountItem;
                }
            }
        }

        /// <summary>
        /// Builds a modifier's DTO, using NoData where the product, category or number is missing.
        /// Discounts are looked up by the modifier's own id.
        /// </summary>
        private static VelreniaOrderItem ToVelreniaDto(IOrderModifierItem modifier,
            IList<IGrouping<Guid, decimal>> appliedDiscountItems)
        {
            (decimal Discount, decimal Extracharge) discounts = GetDiscounts(modifier.Id, appliedDiscountItems);

            return new VelreniaOrderItem
            {
                Id = modifier.Id,
                Amount = modifier.Amount,
                ProductName = modifier.Product?.Name ?? NoData,
                ProductCategory = modifier.Product?.Category?.Name ?? NoData,
                ProductCode = modifier.Product?.Number ?? NoData,
                TaxPercent = modifier.TaxPercent ?? 0M,
                SumAfterDiscount = modifier.ResultSum,
                Sum = modifier.Cost,
                Discount = discounts.Discount,
                Extracharge = discounts.Extracharge
            };
        }

        /// <summary>
        /// Copies the section's fields and adds its non-null tables. A null or empty Tables list
        /// leaves sectionInfo.Tables as SectionInfo created it.
        /// </summary>
        internal static SectionInfo ConvertSection(IRestaurantSection section)
        {
            SectionInfo sectionInfo = new SectionInfo
            {
                Id = section.Id,
                Name = section.Name,
                KitchenCoursesEnabled = section.KitchenCoursesEnabled,
                OrderItemCommentsEnabled = section.OrderItemCommentsEnabled
            };
            
            if (section.Tables?.Count > 0)
            {
                foreach (var sourceTable in section.Tables)
                    if (sourceTable != null)
                        sectionInfo.Tables.Add(new Table()
                        {
                            Id = sourceTable.Id,
                            Number = sourceTable.Number
                        });
            }
            return sectionInfo;
        }

        /// <summary>
        /// Maps the four known statuses. Any other value throws ArgumentOutOfRangeException.
        /// </summary>
        internal static VelreniaOrderStatus ToDto(this OrderStatus os)
        {
            return os switch
            {
                OrderStatus.New => VelreniaOrderStatus.New,
                OrderStatus.Bill => VelreniaOrderStatus.Bill,
                OrderStatus.Closed => VelreniaOrderStatus.Closed,
                OrderStatus.Deleted => VelreniaOrderStatus.Deleted,
                _ => throw new ArgumentOutOfRangeException(nameof(os), os, null)
            };
        }
    }
}
