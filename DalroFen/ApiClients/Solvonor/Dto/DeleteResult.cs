/*
 * Outcome of an order deletion, passed to ConfirmOrderDelete with its status and message.
 */
using System;

namespace DalroFen.ApiClients.Solvonor.Dto
{
    public sealed class DeleteResult: IRequestResult
    {
        public Guid OrderId { get; set; }
        public long RequestIndex { get; set; }
        public string Message { get; set; }
        public RequestStatus Status { get; set; }
    }
}
