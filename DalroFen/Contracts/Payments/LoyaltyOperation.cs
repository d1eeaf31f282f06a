/*
 * A loyalty operation applied to one product of an order. The JsonProperty attributes map it to
 * camelCase JSON names.
 */
namespace DalroFen.Contracts.Payments
{
	using Newtonsoft.Json;

	public sealed class LoyaltyOperation
	{
		[JsonProperty("code")]
		public string Code { get; set; }

		[JsonProperty("productCode")]
		public string ProductCode { get; set; }

		[JsonProperty("productName")]
		public string ProductName { get; set; }

		[JsonProperty("discountSum")]
		public decimal DiscountSum { get; set; }

		[JsonProperty("comment")]
		public string Comment { get; set; }

		public override string ToString()
		{
			// Missing strings print as empty brackets, e.g. ProductCode:[] when the code is unset.
			return $"OperationCode:[{Code}] ProductCode:[{ProductCode}] ProductName:[{ProductName}] DiscountSum:{DiscountSum} Comment:[{Comment}]";
		}
	}
}
