/*
 * Builds a menu tree of DTOs from the nomenclature repository at a fixed time, starting from
 * AddProductGroup or AddProduct and recursing into child groups, products and their modifiers.
 * Every group, product, scale and modifier product is memoized by id in the builder's
 * dictionaries, so anything reached twice yields the same instance and is priced once. Products
 * used as modifiers, including synthetic products made for each product size, are also recorded in
 * a set that Modifiers reads back. State persists across calls, so later Add calls reuse what
 * earlier ones built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Repositories;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;

namespace DalroFen.Helpers
{
	public class FullMenuBuilder
	{
		private readonly NomenclatureRepository braratroRepository;
		private readonly DateTime time;
		private readonly Dictionary<Guid, ProductGroup> groups;
		private readonly Dictionary<Guid, Product> products;
		private readonly HashSet<Guid> modifiers;
		private readonly Dictionary<Guid, ModifierGroup> scales;

		/// <summary>
		/// Yields products reached as modifiers or sizes, in dictionary order; ids are added by
		/// SetModifier and SetSizeModifier.
		/// </summary>
		public IEnumerable<Product> Modifiers => products.Values.Where(x => modifiers.Contains(x.Id));

		public FullMenuBuilder(NomenclatureRepository braratroRepository, DateTime time)
		{
			this.braratroRepository = braratroRepository;
			this.time = time;

			groups = new Dictionary<Guid, ProductGroup>();
			products = new Dictionary<Guid, Product>();
			modifiers = new HashSet<Guid>();
			scales = new Dictionary<Guid, ModifierGroup>();
		}

		public ProductGroup AddProductGroup(IProductGroup source)
		{
			if (groups.TryGetValue(source.Id, out var group))
			{
				return group;
			}

			group = new ProductGroup
			{
				Id = source.Id,
				Name = source.Name
			};
			// Registered before the children are walked, so a group reached again during recursion
			// returns this instance instead of recursing without end.
			groups.Add(source.Id, group);

			group.ProductGroups = braratroRepository.Groups.GetChildGroups(source).Select(AddProductGroup).ToList();
			group.Products = braratroRepository.Groups.GetChildProducts(source).Select(AddProduct).ToList();

			return group;
		}

		public Product AddProduct(IProduct source)
		{
			if (products.TryGetValue(source.Id, out var product))
			{
				return product;
			}

			decimal price = braratroRepository.Products.GetCurrentPrice(source, null, time);
			var sections = braratroRepository.Products.GetSections(source).Select(x => x.Id).ToList();
			product = new Product
			{
				Id = source.Id,
				Name = source.Name,
				Description = source.Description,
				FullName = source.FullName,
				IsActive = source.IsActive,
				MenuIndex = source.MenuIndex,
				Number = source.Number,
				Price = price,
				IncludedInMenuSections = sections,
				SimpleModifiers = new List<Modifier>(),
				GroupModifiers = new List<ModifierGroup>()
			};
			// Stored before the size and modifier lookups, so modifiers pointing back at this
			// product reuse it and TryGetSizeModifiers finds its price.
			products.Add(source.Id, product);

			if (TryGetSizeModifiers(source, out var sizeModifiers))
			{
				product.GroupModifiers.Add(sizeModifiers);
			}

			product.GroupModifiers.AddRange(braratroRepository.Products.GetGroupModifiers(source).Select(ToModifier));
			product.SimpleModifiers.AddRange(braratroRepository.Products.GetSimpleModifiers(source).Select(ToModifier));

			return product;
		}

		private bool TryGetSizeModifiers(IProduct product, out ModifierGroup size)
		{
			IProductScale scale = null;
			// The template's scale takes precedence over the product's own scale.
			if (product.Template?.Scale != null)
			{
				scale = product.Template.Scale;
			}
			else if (product.Scale != null)
			{
				scale = product.Scale;
			}

			if (scale == null)
			{
				size = null;
				return false;
			}
			
			// Groups are cached per scale, so products sharing a scale share one group whose size
			// prices were computed against whichever product reached it first.
			if (scales.TryGetValue(scale.Id, out size))
			{
				return true;
			}

			var sizes = braratroRepository.Products.GetSizes(scale);
			// Minimum and maximum of 1 make exactly one size selectable.
			size = new ModifierGroup
			{
				Id = scale.Id,
				MinimumAmount = 1,
				MaximumAmount = 1,
				Name = scale.Name,
				Items = new List<Modifier>(sizes.Count)
			};

			decimal basePrice = products.TryGetValue(product.Id, out var p) ? p.Price : braratroRepository.Products.GetCurrentPrice(product, null, time);
			foreach (var item in sizes)
			{
				decimal price = braratroRepository.Products.GetCurrentPrice(product, item, time);
				// The size price is stored as a surcharge over the base price: base 200 and size
				// price 250 give a modifier priced 50.
				price = price - basePrice;

				SetSizeModifier(item, product, price);

				size.Items.Add(new Modifier
				{
					MaximumAmount = 1,
					MinimumAmount = 0,
					ProductId = item.Id
				});
			}
			scales[scale.Id] = size;
			return true;
		}

		private ModifierGroup ToModifier(IGroupModifier source)
		{
			return new ModifierGroup
			{
				Id = source.ProductGroup.Id,
				MinimumAmount = source.MinimumAmount,
				MaximumAmount = source.MaximumAmount,
				Name = source.ProductGroup.Name,
				Items = source.Items.Select(ToModifier).ToList()
			};
		}

		private Modifier ToModifier(IChildModifier source)
		{
			// Registers the modifier's product in the menu, which may recurse into its own
			// modifiers.
			SetModifier(source.Product);

			return new Modifier
			{
				AmountIndependentOfParentAmount = source.AmountIndependentOfParentAmount,
				DefaultAmount = source.DefaultAmount,
				HideIfDefaultAmount = source.HideIfDefaultAmount,
				MaximumAmount = source.MaximumAmount,
				MinimumAmount = source.MinimumAmount,
				ProductId = source.Product.Id
			};
		}

		private Modifier ToModifier(ISimpleModifier source)
		{
			SetModifier(source.Product);

			return new Modifier
			{
				AmountIndependentOfParentAmount = source.AmountIndependentOfParentAmount,
				DefaultAmount = source.DefaultAmount,
				MaximumAmount = source.MaximumAmount,
				MinimumAmount = source.MinimumAmount,
				ProductId = source.Product.Id
			};
		}

		private void SetModifier(IProduct source)
		{
			if (modifiers.Contains(source.Id))
			{
				return;
			}

			modifiers.Add(source.Id);
			AddProduct(source);
		}

		private void SetSizeModifier(IProductSize size, IProduct product, decimal sizeModifierPrice)
		{
			if (products.ContainsKey(size.Id))
			{
				return;
			}

			// Synthetic product for the size; its number joins the parent number and the size menu
			// index, e.g. 101 and 2 give "101#2".
			var sizeModifierProduct = new Product
			{
				Description = null,
				FullName = size.Name,
				Id = size.Id,
				IsActive = true,
				MenuIndex = size.MenuIndex,
				Name = size.Name,
				Number = product.Number + "#" + size.MenuIndex,
				Price = sizeModifierPrice
			};
			products[sizeModifierProduct.Id] = sizeModifierProduct;
			modifiers.Add(sizeModifierProduct.Id);
		}
	}
}
