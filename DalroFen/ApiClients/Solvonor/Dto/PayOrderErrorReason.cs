/*
 * Reasons a pay-order request fails; None is the zero value, so a default reads None.
 */
namespace DalroFen.ApiClients.Solvonor.Dto
{
	public enum PayOrderErrorReason
	{
		None,
		Outdated,
		Deserialize,
		OrderNotFound,
		OrderClosedOrDeleted
	}
}
