/*
 * Carries an order's discount result as JSON: its type, the total discount sum and the per-program
 * loyalty results behind it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

// ReSharper disable once CheckNamespace
namespace DalroFen.Contracts.Payments
{
	public sealed class OrderDiscount
	{
		[JsonProperty("type")]
		public DiscountResultType Type { get; set; }

		[JsonProperty("discountSum")]
		public decimal DiscountSum { get; set; }

		[JsonProperty("programs")]
		public List<LoyaltyProgramResult> Programs { get; set; }
	}
}
