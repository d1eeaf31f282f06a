/*
 * Menu snapshot for SendMenuUpdate, nested under the JSON key fullMenu. FullMenu holds product
 * groups, products, modifiers and sections for one terminal. Groups nest recursively, and products
 * refer to their modifiers by ProductId. They refer to sections by id through
 * IncludedInMenuSections.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DalroFen.ApiClients.Solvonor.Dto
{
    public sealed class MenuUpdate
    {
        /// <summary>
        /// The wire name fullMenu is fixed here, whatever the property's casing.
        /// </summary>
        [JsonProperty("fullMenu")]
        public FullMenu FullMenu { get; set; }
    }

    public sealed class FullMenu
    {
        public string TerminalId { get; set; }
        public DateTimeOffset Created { get; set; }
        public List<ProductGroup> ProductGroups { get; set; }
        public List<Product> Products { get; set; }
        /// <summary>
        /// Modifiers reuse the Product shape, so each one has its own price, number and nested
        /// modifier lists.
        /// </summary>
        public List<Product> Modifiers { get; set; }
        public List<SectionInfo> Sections { get; set; }
    }

    /// <summary>
    /// One modifier product on a dish or inside a group, with its default amount and its own
    /// minimum and maximum.
    /// </summary>
    public sealed class Modifier
    {
        public Guid ProductId { get; set; }
        public bool AmountIndependentOfParentAmount { get; set; }
        public int DefaultAmount { get; set; }
        public bool HideIfDefaultAmount { get; set; }
        public int MinimumAmount { get; set; }
        public int MaximumAmount { get; set; }
    }

    /// <summary>
    /// Has its own MinimumAmount and MaximumAmount, besides those on each Modifier in Items.
    /// </summary>
    public sealed class ModifierGroup
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public List<Modifier> Items { get; set; }
        public int MinimumAmount { get; set; }
        public int MaximumAmount { get; set; }
    }

    public sealed class Product
    {
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Description { get; set; }
        public decimal Price { get; set; }
        public bool IsActive { get; set; }
        public int MenuIndex { get; set; }
        public string Number { get; set; }
        public Guid Id { get; set; }
        public List<Modifier> SimpleModifiers { get; set; }
        public List<ModifierGroup> GroupModifiers { get; set; }
        public List<Guid> IncludedInMenuSections { get; set; }
    }

    /// <summary>
    /// Groups contain further groups through ProductGroups, so the tree can be any depth.
    /// </summary>
    public sealed class ProductGroup
    {
        public string Name { get; set; }
        public List<ProductGroup> ProductGroups { get; set; }
        public List<Product> Products { get; set; }
        public Guid Id { get; set; }
    }

    public sealed class SectionInfo
    {
        /// <summary>
        /// Tables starts as an empty list rather than null.
        /// </summary>
        public SectionInfo()
        {
            Tables = new List<Table>();
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public List<Table> Tables { get; set; }
        public bool OrderItemCommentsEnabled { get; set; }
        public bool KitchenCoursesEnabled { get; set; }
    }

    public sealed class Table
    {
        public int Number { get; set; }
        public Guid Id { get; set; }
    }
}
