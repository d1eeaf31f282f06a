/*
 * A polled request whose payload stays raw JSON, to be read according to Type.
 */
using Newtonsoft.Json.Linq;
using System;

namespace DalroFen.ApiClients.Solvonor.Dto
{
    public class MessageRequest:IRequest
    {
        public string SenderName { get; set; }

        public long Index { get; set; }
        public DateTime TimeCreated { get; set; }

        public MessageType Type { get; set; }
        
        public JToken Payload { get; set; }

    }
}
