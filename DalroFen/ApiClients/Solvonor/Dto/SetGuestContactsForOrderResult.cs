/*
 * Reply for ConfirmSetGuestContactsForOrder; Success stays false unless set explicitly.
 */
namespace DalroFen.ApiClients.Solvonor.Dto
{
	public class SetGuestContactsForOrderResult : IRequestResult
	{
		public long RequestIndex { get; set; }
		public string Message { get; set; } = null;
		public bool Success { get; set; } = false;
	}
}
