/*
 * One payment line of an order, a code and a whole-number sum, serialized as JSON.
 */
using Newtonsoft.Json;

namespace DalroFen.Contracts.Payments
{
	public sealed class PaymentItem
	{
		[JsonProperty("sum")]
		public long Sum { get; set; }

		[JsonProperty("code")]
		public string Code { get; set; }

		public override string ToString()
		{
			return $"{Code}: {Sum}";
		}
	}
}
