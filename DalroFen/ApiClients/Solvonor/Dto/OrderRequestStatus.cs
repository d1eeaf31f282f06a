/*
 * Order request outcomes; Error is the zero value, so an unset status reads as Error.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using DalroFen.Contracts.Payments;

namespace DalroFen.ApiClients.Solvonor.Dto
{
	#region DividedOrder

	public enum OrderRequestStatus
	{
		Error, Created, Refused
	}
	#endregion
}
