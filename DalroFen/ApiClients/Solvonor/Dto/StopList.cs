/*
 * Stop list for SendStopList: a terminal id and item Guids, stamped with a creation time.
 */
using Newtonsoft.Json;
using System;

namespace DalroFen.ApiClients.Solvonor.Dto
{
    public sealed class StopList
    {
        public DateTimeOffset Created { get; set; }

        [JsonProperty(PropertyName = "terminalId")]
        public string TerminalId { get; set; }

        [JsonProperty(PropertyName = "stopListItems")]
        public Guid[] StopListItems { get; set; }
    }
}
