/*
 * Constant HTTP header names for the session key and the flow type.
 */
namespace DalroFen.ApiClients.Solvonor
{
	public static class VelreniaHttpHeaders
	{
		public const string SessionKey = "Session";
		public const string FlowType = "FlowType";
	}
}
