/*
 * Reports a failed payment operation as JSON, pairing the operation, order and external ids with a
 * status string and a message.
 */
namespace DalroFen.Contracts.Payments
{
	using System;
	using Newtonsoft.Json;

	public class PaymentFailedMessage
	{
		[JsonProperty("operationId")]
		public Guid OperationId { get; set; }

		[JsonProperty("orderId")]
		public Guid OrderId { get; set; }

		[JsonProperty("externalId")]
		public Guid ExternalId { get; set; }

		[JsonProperty("status")]
		public string Status { get; set; }

		[JsonProperty("message")]
		public string Message { get; set; }
	}
}
