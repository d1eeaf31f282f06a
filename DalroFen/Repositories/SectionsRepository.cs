/*
 * Gathers the restaurant sections of every terminal group into one flat list and converts each
 * with FrontEntitiesConverter. Nothing is deduplicated, so a section returned for several groups
 * appears once per group.
 */
using System.Collections.Generic;
using System.Linq;
using DalroFen.Converters;
using Brarovo.Front.Api.V6Preview4;
using DalroFen.ApiClients.Solvonor.Dto;

namespace DalroFen.Repositories {
	public class SectionsRepository : ISectionsRepository {
		private readonly IOperationService operationService;

		public SectionsRepository(IOperationService operationService) {
			this.operationService = operationService;
		}

		public List<SectionInfo> GetSections() {
			var sections = new List<SectionInfo>();
			var terminalsGroups = operationService.GetTerminalsGroups();
			foreach (var tg in terminalsGroups) {
				var sectionsByTg = operationService.GetTerminalsGroupRestaurantSections(tg);
				sections.AddRange(sectionsByTg.Select(FrontEntitiesConverter.ConvertSection));
			}

			return sections;
		}
	}
}
