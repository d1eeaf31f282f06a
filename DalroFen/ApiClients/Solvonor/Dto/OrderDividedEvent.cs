/*
 * Event for SendOrderDivided: a parent order id and the orders split from it, each with a legal
 * entity code.
 */
using System;

namespace DalroFen.ApiClients.Solvonor.Dto
{
    public sealed class OrderDividedEvent
    {
        public Guid ParentOrderId { get; set; }
        public DividedOrder[] Orders { get; set; }
    }

    public sealed class DividedOrder
    {
        public VelreniaOrder Order { get; set; }
        public string LegalEntityCode { get; set; }
    }
}
