/*
 * Reads product prices, menu sections, modifiers, scale sizes and stock remainders from the
 * operation service, and looks up products by id. Null results from the service are turned into
 * empty collections. Products with a compound item template get that template's modifiers appended
 * after their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;
using Brarovo.Front.Api.V6Preview4.Data.Organization.Sections;

namespace DalroFen.Repositories {
	public class ProductRepository {
		private readonly IOperationService operationService;

		public ProductRepository(IOperationService operationService) {
			this.operationService = operationService;
		}

		/// <summary>
		/// Prices use the host terminal group's price category. When a product has a scale but no
		/// size is given, the lowest price over all of its scale sizes is returned: sizes priced 3
		/// and 5 give 3. If the scale has no sizes, LINQ Min throws on the empty sequence.
		/// </summary>
		public decimal GetCurrentPrice(IProduct product, IProductSize size, DateTime time) {
			var priceCategory = operationService.GetHostTerminalsGroup().PriceCategory;
			if (product.Scale == null) {
				return operationService.GetPrice(product, null, priceCategory, time);
			}
			if (size == null) {
				return operationService.GetProductScaleSizes(product.Scale).Select(x=>operationService.GetPrice(product, x, priceCategory, time)).Min();
			}
			return operationService.GetPrice(product, size, priceCategory, time);
		}

		public IReadOnlyList<IRestaurantSection> GetSections(IProduct product) {
			return operationService.TryGetIncludedInMenuSectionsByProduct(product) ?? Array.Empty<IRestaurantSection>();
		}

		public IEnumerable<ISimpleModifier> GetSimpleModifiers(IProduct product) {
			IEnumerable<ISimpleModifier> simpleModifiers = operationService.GetSimpleModifiersByProduct(product);
			simpleModifiers = simpleModifiers ?? Enumerable.Empty<ISimpleModifier>();
			// Without a template, only the product's own modifiers apply. With one, the template's
			// common modifiers and then its splittable modifiers follow, in that order.
			if (product.Template == null) {
				return simpleModifiers;
			}
			return Concat(simpleModifiers, operationService.GetCommonSimpleModifiersByCompoundItemTemplate(product.Template), operationService.GetSplittableSimpleModifiersByCompoundItemTemplate(product.Template));
		}

		public IEnumerable<IGroupModifier> GetGroupModifiers(IProduct product) {
			IEnumerable<IGroupModifier> groupModifiers = operationService.GetGroupModifiersByProduct(product);
			groupModifiers = groupModifiers ?? Enumerable.Empty<IGroupModifier>();
			if (product.Template == null) {
				return groupModifiers;
			}
			return Concat(groupModifiers, operationService.GetCommonGroupModifiersByCompoundItemTemplate(product.Template), operationService.GetSplittableGroupModifiersByCompoundItemTemplate(product.Template));
		}

		public IReadOnlyList<IProductSize> GetSizes(IProductScale productScale) {
			return productScale!=null ? operationService.GetProductScaleSizes(productScale) : Array.Empty<IProductSize>();
		}

		public Dictionary<IProduct, decimal> GetRemainingAmounts() {
			return operationService.GetProductsRemainingAmounts();
		}
		
		/// <summary>
		/// Chains the parts lazily in argument order and skips any null part after the first. The
		/// first part must not be null; callers ensure this by defaulting it to an empty sequence.
		/// </summary>
		private static IEnumerable<T> Concat<T>(params IEnumerable<T>[] parts){
			var result = parts[0];
			for (int i = 1; i < parts.Length; i++) {
				if (parts[i] != null) {
					result = result.Concat(parts[i]);
				}
			}
			return result;
		}

		/// <summary>
		/// Any exception from the lookup is treated like a missing product, so the method returns
		/// false and product is null.
		/// </summary>
		public bool TryGetById(Guid productId, out IProduct product) {
			try {
				product = operationService.TryGetProductById(productId);
			} catch {
				product = null;
			}
			return product != null;
		}
	}
}
