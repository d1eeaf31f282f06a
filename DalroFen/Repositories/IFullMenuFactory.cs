/*
 * Builds the full menu and the stop list as separate objects.
 */
using DalroFen.ApiClients.Solvonor.Dto;

namespace DalroFen.Repositories
{
	public interface IFullMenuFactory
	{
		FullMenu CreateFullMenu();
		StopList CreateStopList();
	}
}
