/*
 * Reads an ordered item's size from a product's scale: the size travels as a modifier whose parent
 * group id is the scale id, and it is kept apart from the other modifiers.
 */
using DalroFen.ApiClients.Solvonor.Dto;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroFen.Helpers
{
	public static class OrderItemExtensions
	{
		public static IEnumerable<OrderItem> GetModifiersForBraratroProduct(this OrderItem orderItem, IProduct braratroProduct)
		{
			if (orderItem.Modifiers is null)
			{
				return Enumerable.Empty<OrderItem>();
			}
			
			// Except also drops duplicate modifiers, and when there is no size modifier it removes
			// only null entries.
			return orderItem.Modifiers.Except(new OrderItem[]
			{
				orderItem.GetSizeModifier(braratroProduct)
			});
		}

		public static IProductSize GetProductSize(this OrderItem orderItem, IOperationService operationService)
		{
			var braratroProduct = operationService.GetProductById(orderItem.ExternalId);
			return GetProductSize(orderItem, braratroProduct, operationService);
		}

		private static IProductSize GetProductSize(this OrderItem orderItem, IProduct braratroProduct, IOperationService operationService)
		{
			// The product's own scale is preferred over its template's.
			var scale = braratroProduct.Scale ?? braratroProduct.Template?.Scale;
			if (scale is null)
			{
				return null;
			}

			var sizes = operationService.GetProductScaleSizes(scale);
			switch (sizes.Count)
			{
				case 0:
					return null;

				case 1:
					return sizes[0];

				// With several sizes the size modifier decides, and Single throws if its
				// ExternalId matches none; without one, the scale default is used, else the size
				// that is cheapest right now.
				default:
					var sizeModifier = orderItem.GetSizeModifier(braratroProduct);
					if (sizeModifier != null)
					{
						return sizes.Single(x => x.Id == sizeModifier.ExternalId);
					}

					return scale.DefaultSize ?? sizes.OrderBy(item => operationService.GetPrice(braratroProduct, item, null, DateTime.Now)).First();
			}
		}

		public static OrderItem GetSizeModifier(this OrderItem orderItem, IProduct braratroProduct)
		{
			var scale = braratroProduct.Scale ?? braratroProduct.Template?.Scale;
			if (scale is null)
			{
				return null;
			}
			
			// SingleOrDefault throws if the item has more than one modifier in the scale group.
			return orderItem.Modifiers?.SingleOrDefault(m => m.ParentGroupId == scale.Id);
		}
	}
}
