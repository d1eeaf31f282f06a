/*
 * An order command from the polled batch. It keeps the command as a type string and a raw data
 * string, with a try counter.
 */
using System;

namespace DalroFen.ApiClients.Solvonor.Dto
{
    public sealed class OrderRequest : IRequest
    {
        public Guid OrderId { get; set; }
        public string CommandType { get; set; }
        public string CommandData { get; set; }
        public DateTime TimeCreated { get; set; }
        public long Index { get; set; }
        public int TryCount { get; set; }

        public override string ToString() => 
            $"Idx: {this.Index}, OrderId: {this.OrderId}, TimeCreated: {this.TimeCreated}";
    }
}
