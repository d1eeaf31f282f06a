/*
 * EventOffsets gives PollAllRequests one index per request stream, and BatchRequests returns the
 * matching three request arrays with the server time.
 */
using System;

namespace DalroFen.ApiClients.Solvonor.Dto
{
    public sealed class EventOffsets
    {
        public long CheckinIndex { get; set; }
        public long PrechequeIndex { get; set; }
        public long OrderRequestsIndex { get; set; }
    }
    public sealed class BatchRequests
    {
        /// <summary>
        /// Single shared instance whose arrays are empty rather than null, so callers can loop
        /// without null checks.
        /// </summary>
        public static readonly BatchRequests Empty = new BatchRequests
        {
            CheckinRequests = Array.Empty<CheckinRequest>(),
            PrechequeRequests = Array.Empty<PreChequeRequest>(),
            OrderRequests = Array.Empty<OrderRequest>(),
        };

        public DateTimeOffset ServerTime { get; set; }
        public CheckinRequest[] CheckinRequests { get; set; }
        public PreChequeRequest[] PrechequeRequests { get; set; }
        public OrderRequest[] OrderRequests { get; set; }
    }
}
