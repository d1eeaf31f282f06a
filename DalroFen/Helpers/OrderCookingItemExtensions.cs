/*
 * Null-tolerant accessors for a product's name, category and number that fall back to the NoData
 * placeholder. Also filters that yield only the modifiers not marked Deleted on product or
 * compound order items.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;
using Brarovo.Front.Api.V6Preview4.Data.Orders;

namespace DalroFen.Helpers
{
	internal static class OrderCookingItemExtensions
	{
		private const string NoData = "Н/Д";

		public static string GetProductName(this IProduct product) => product?.Name ?? NoData;

		public static string GetProductCategory(this IProduct product) => product?.Category?.Name ?? NoData;

		public static string GetProductCode(this IProduct product) => product?.Number ?? NoData;

		public static IEnumerable<IOrderModifierItem> GetActiveModifiers(this IOrderProductItem orderProductItem)
		{
			// An empty or absent list returns null rather than an empty sequence, so callers must
			// check for null. A non-empty list whose modifiers are all deleted yields an empty
			// sequence instead.
			if (orderProductItem.AssignedModifiers == null || orderProductItem.AssignedModifiers.Count == 0)
			{
				return null;
			}

			return orderProductItem.AssignedModifiers.Where(m => !m.Deleted);
		}

		public static IEnumerable<IOrderModifierItem> GetActiveModifiers(this IOrderCompoundItem orderCompoundItem)
		{
			if (orderCompoundItem.CommonModifiers == null || orderCompoundItem.CommonModifiers.Count == 0)
			{
				return null;
			}

			return orderCompoundItem.CommonModifiers.Where(m => !m.Deleted);
		}
	}
}
