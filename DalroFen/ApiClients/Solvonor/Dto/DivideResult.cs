/*
 * Outcome of an order divide for ConfirmOrderDivide: the parent order id plus each resulting
 * DividedOrder.
 */
using System;

namespace DalroFen.ApiClients.Solvonor.Dto
{
    public sealed class DivideResult : IRequestResult
    {
        public long RequestIndex { get; set; }
        public string Message { get; set; }

        public Guid ParentOrderId { get; set; }

        public DividedOrder[] Orders { get; set; }

        public RequestStatus Status { get; set; }
    }
}
