using System;

namespace DalroFen.ApiClients.Solvonor.Dto
{
    /// <summary>
    /// Запрос на печать пречека
    /// </summary>
    public sealed class PreChequeRequest : IRequest
    {
        /// <summary>
        /// ID заказа, для которого запрошена печать пречека
        /// </summary>
        public Guid OrderId { get; set; }

        public DateTime TimeCreated { get; set; }
        public long Index { get; set; }

        /// <summary>
        /// Same format as OrderRequest.ToString, so both request kinds read alike in logs.
        /// </summary>
        public override string ToString() =>
            $"Idx: {this.Index}, OrderId: {this.OrderId}, TimeCreated: {this.TimeCreated}";
    }
}
