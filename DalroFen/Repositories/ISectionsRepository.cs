/*
 * Returns section info as a mutable List rather than a read-only collection.
 */
using DalroFen.ApiClients.Solvonor.Dto;

namespace DalroFen.Repositories
{
	public interface ISectionsRepository
	{
		System.Collections.Generic.List<SectionInfo> GetSections();
	}
}
