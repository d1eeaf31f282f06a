/*
 * Reply for ConfirmSendElectronicCheque: a success flag and an optional email.
 */
namespace DalroFen.ApiClients.Solvonor.Dto
{
	public class SendElectronicChequeResult
	{
		public bool Success { get; set; }

		public string Email { get; set; } = null;
	}
}
