/*
 * Status and message sent back through SendCheckinStatus after a check-in.
 */
namespace DalroFen.ApiClients.Solvonor.Dto
{
    public sealed class CheckinResult
    {
        public RequestStatus Status { get; set; }
        public string Message { get; set; }
    }
}
