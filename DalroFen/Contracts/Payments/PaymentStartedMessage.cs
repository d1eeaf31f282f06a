/*
 * JSON body that PosApiClient posts to payment/start. The JsonProperty attributes fix the
 * camelCase wire names regardless of the C# property names. Number is nullable.
 */
namespace DalroFen.Contracts.Payments
{
    using System;
    using Newtonsoft.Json;

    public class PaymentStartedMessage
    {
        [JsonProperty("operationId")]
        public Guid OperationId { get; set; }

        [JsonProperty("orderId")]
        public Guid OrderId { get; set; }

        [JsonProperty("externalId")]
        public Guid ExternalId { get; set; }

        [JsonProperty("payments")]
        public PaymentItem[] Payments { get; set; }
        
        [JsonProperty("discounts")]
        public OrderDiscount Discounts { get; set; }
        
        [JsonProperty("number")]
        public int? Number { get; set; }
    }
}
