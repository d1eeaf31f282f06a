/*
 * Matches dishes being moved out of an order against the source order's items.
 * ComputeTransferableDishes splits each moved amount across matching source items, tracks
 * quantities already assigned in its result list, and throws InvalidItemsAmountException when the
 * sources run short. IsContainSameProducts checks, by product code, whether the moved dishes cover
 * every paid source dish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Exceptions;
using DalroFen.Services;

namespace DalroFen.Helpers
{
	public static class TransferDishHelper
	{
		public static List<TransferDish> ComputeTransferableDishes(this ICollection<VelreniaOrderItem> sourceOrderItems,
			ICollection<SubOrderItem> movableDishes)
		{
			if (sourceOrderItems == null) throw new ArgumentNullException(nameof(sourceOrderItems));
			if (movableDishes == null) throw new ArgumentNullException(nameof(movableDishes));

			var result = new List<TransferDish>();
			// Moved dishes are processed in collection order, so earlier ones claim source
			// quantity first.
			foreach (var movableDish in movableDishes)
			{
				var amount = movableDish.Amount;
				// The largest source items are used first, which reduces how many positions one
				// moved dish is spread over.
				var suitableDishes = FindSuitableDishes(sourceOrderItems, movableDish)
					.OrderByDescending(x => x.Amount); // 30+70, 31+69, etc
				foreach (var suitableDish in suitableDishes)
				{
					// позиция могла уже отдать часть количества предыдущим блюдам
					var left = suitableDish.Amount - result.Where(x => x.ItemId == suitableDish.Id).Sum(x => x.Amount);
					if (left <= 0)
						continue;
					// Example: moving 5 against sources of 4 and 3, sorted descending, takes all 4
					// from the first item, which leaves 1, then takes 1 from the second item and
					// stops.
					if (left >= amount)
					{
						result.Add(new TransferDish(suitableDish.Id, amount));
						amount = default;
						break;
					}
					result.Add(new TransferDish(suitableDish.Id, left));
					amount -= left;
				}
				// A remainder means the matching source items could not supply the full amount. A
				// moved dish with no matching items also ends up here unless its amount is 0.
				if (amount != 0)
				{
					throw new InvalidItemsAmountException(
						$"Too many product with amount = {movableDish.Amount}  with code = {movableDish.ProductCode}");
				}
			}

			return result;
		}

		/// <summary>
		/// Проверяет, что перемещаемые блюда покрывают все блюда исходного заказа
		/// с суммой > 0 (у блюда или его модификаторов), сравнивая количество по коду блюда.
		/// </summary>
		public static bool IsContainSameProducts(
			VelreniaOrderItem[] sourceOrderItems,
			ICollection<SubOrderItem> movableDishes)
		{
			if (movableDishes == null || movableDishes.Count <= 0)
			{
				return false;
			}

			// Only items with a positive SumAfterDiscount, on the item itself or on any modifier,
			// must be covered; zero-priced items are ignored.
			var sourceDishes = sourceOrderItems
				.Where(x => (x.SumAfterDiscount > 0) || (x.Modifiers?.Any(m => m.SumAfterDiscount > 0) ?? false))
				.GroupBy(x => x.ProductCode)
				.ToDictionary(x => x.Key, x => x.Sum(o => o.Amount));

			//посчитал количество блюд в малом чеке
			var movedDishes = movableDishes
				.GroupBy(x => x.ProductCode)
				.ToDictionary(x => x.Key, x => x.Sum(o => o.Amount));

			foreach (var pair in sourceDishes)
			{
				if (movedDishes.TryGetValue(pair.Key, out var amount))
				{
					// Moving more than the source amount still counts as covered; only a smaller
					// amount or an absent code fails the check.
					if (amount < pair.Value)
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}

			return true;
		}

		private static IEnumerable<VelreniaOrderItem> FindSuitableDishes(
			ICollection<VelreniaOrderItem> sourceOrderItems,
			SubOrderItem movableDish)
		{
			// A set position id selects that exact item; otherwise any item with the same product
			// code qualifies.
			if (movableDish.ProductPositionId != Guid.Empty)
			{
				return sourceOrderItems
					.Where(x => x.Id == movableDish.ProductPositionId);
			}

			return sourceOrderItems.Where(x => x.ProductCode == movableDish.ProductCode);
		}
	}
}
