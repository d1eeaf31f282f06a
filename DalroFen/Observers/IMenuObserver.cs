/*
 * Exposes a full menu and a stop list through read-only properties.
 */
using DalroFen.ApiClients.Solvonor.Dto;

namespace DalroFen.Observers
{
	public interface IMenuObserver
	{
		FullMenu FullMenu { get; }
		StopList StopList { get; }
	}
}
