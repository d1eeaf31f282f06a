/*
 * Passes child-group and child-product lookups for a product group straight to IOperationService,
 * with no caching or filtering of its own.
 */
using System.Collections.Generic;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Assortment;

namespace DalroFen.Repositories
{
    public class GroupRepository
    {
        private readonly IOperationService operationService;

        /// <summary>
        /// Создаем экземпляр <see cref="GroupRepository"/>
        /// </summary>
        /// <param name="operationService">IOperationService</param>
        public GroupRepository(IOperationService operationService)
        {
            this.operationService = operationService;
        }

        public IReadOnlyList<IProductGroup> GetChildGroups(IProductGroup parent)
        {
            return operationService.GetChildGroupsByProductGroup(parent);
        }

        public IReadOnlyList<IProduct> GetChildProducts(IProductGroup parent)
        {
            return operationService.GetChildProductsByProductGroup(parent);
        }
    }
}
