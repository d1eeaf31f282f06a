using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;
using Brarovo.Front.Api.V6Preview4.Data.DataTransferObjects;

namespace DalroFen.Repositories
{
    /// <summary>
    /// Groups the product, group and section repositories over one IOperationService, all created
    /// once in the constructor.
    /// </summary>
    public class NomenclatureRepository
    {
        /// <summary>
        ///     IOperationService
        /// </summary>
        private readonly IOperationService operationService;

        /// <summary>
        ///     Создаем экземпляр <see cref="NomenclatureRepository"/>
        /// </summary>
        /// <param name="operationService">IOperationService</param>
        public NomenclatureRepository(IOperationService operationService)
        {
            this.operationService = operationService;
            this.Products = new ProductRepository(operationService);
            this.Groups = new GroupRepository(operationService);
            this.SectionsRepository = new SectionsRepository(operationService);
        }

        /// <summary>
        ///     Репозиторий продуктов 
        /// </summary>
        public ProductRepository Products { get; }
        
        /// <summary>
        ///     Репозиторий групп 
        /// </summary>
        public GroupRepository Groups { get; }
        
        /// <summary>
        ///     Репозиторий секций ресторана
        /// </summary>
        public ISectionsRepository SectionsRepository { get; }
        
        /// <summary>
        /// Полное иерархическое меню
        /// </summary>
        public HierarchicalMenu GetHierarchicalMenu()
        {
            // Delegated on every call, with no caching.
            return this.operationService.GetHierarchicalMenu();
        }
    }
}
