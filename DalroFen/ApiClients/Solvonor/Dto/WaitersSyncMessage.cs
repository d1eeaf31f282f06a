/*
 * Waiter list wrapper serialized with lowercase JSON keys. SendWaiters in the client interface
 * takes the bare WaiterInfo array.
 */
using Newtonsoft.Json;

namespace DalroFen.ApiClients.Solvonor.Dto
{
    public sealed class WaitersSyncMessage
    {
        [JsonProperty("waiters")]
        public WaiterInfo[] Waiters { get; set; }
    }

    public sealed class WaiterInfo
    {
        [JsonProperty("id")]
        public System.Guid Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }
    }
}
