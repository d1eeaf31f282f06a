/*
 * Loads a session key asynchronously and returns it as a string.
 */
using System.Threading.Tasks;

namespace DalroFen.ApiClients.Solvonor
{
	public interface ISessionKeyLoader
	{
		Task<string> LoadSessionKey();
	}
}
