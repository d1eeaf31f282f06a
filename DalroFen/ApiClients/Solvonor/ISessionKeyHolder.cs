/*
 * Exposes a base URI and a session key that can be reset.
 */
namespace DalroFen.ApiClients.Solvonor
{
	public interface ISessionKeyHolder
	{
		string BaseUri { get; }
		string GetSessionKey();
		void ResetSessionKey();
	}
}
