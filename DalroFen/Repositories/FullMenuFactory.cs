/*
 * Builds full-menu and stop-list snapshots for the terminal group from the nomenclature
 * repository. The hierarchical menu is passed through FullMenuBuilder to produce products, groups
 * and modifiers, and sections come from the sections repository.
 */
using System;
using System.Linq;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Converters;
using DalroFen.Helpers;
using DalroFen.Services;

namespace DalroFen.Repositories
{
    /// <summary>
    /// Генератор для объекта полного меню FullMenu
    /// </summary>
    public class FullMenuFactory : IFullMenuFactory
    {
        private readonly NomenclatureRepository braratroRepository;
        private readonly IFrontIntegration frontIntegration;

        /// <summary>
        /// Создаем экземпляр <see cref="FullMenuFactory"/>
        /// </summary>
        /// <param name="braratroRepository">Репозиторий номенклатуры</param>
        public FullMenuFactory(NomenclatureRepository braratroRepository, IFrontIntegration frontIntegration)
        {
            this.braratroRepository = braratroRepository;
            this.frontIntegration = frontIntegration;
        }

        /// <summary>
        /// The ToList calls run the builder over every product and group before its Modifiers are
        /// read, so the modifiers collected during that mapping are included.
        /// </summary>
        public FullMenu CreateFullMenu()
        {
            var menu = this.braratroRepository.GetHierarchicalMenu();
            var menuBuilder = new FullMenuBuilder(this.braratroRepository, DateTime.Now);
            var products = menu.Products.Select(menuBuilder.AddProduct).ToList();
            var productGroups = menu.ProductGroups.Select(menuBuilder.AddProductGroup).ToList();
            
            return new FullMenu
            {
                Created = DateTimeOffset.Now,
                Modifiers = menuBuilder.Modifiers.ToList(),
                Products = products,
                ProductGroups = productGroups,
                Sections = braratroRepository.SectionsRepository.GetSections(),
                TerminalId = frontIntegration.TerminalsGroupId
            };
        }

        /// <summary>
        /// A product is put on the stop list when its remaining amount is zero or below. Only its
        /// id is kept.
        /// </summary>
        public StopList CreateStopList()
        {
            var stopListItems = braratroRepository.Products.GetRemainingAmounts()
                .Where(s => s.Value <= 0)
                .Select(o => o.Key.Id)
                .ToArray();
            
            return new StopList
            {
                Created = DateTimeOffset.Now,
                StopListItems = stopListItems,
                TerminalId = frontIntegration.TerminalsGroupId
            };
        }
    }
}
