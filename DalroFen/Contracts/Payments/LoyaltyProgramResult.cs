/*
 * Groups the loyalty operations produced by one program, identified by its Guid and name, for JSON
 * exchange.
 */
namespace DalroFen.Contracts.Payments
{
	using System;
	using Newtonsoft.Json;

	public sealed class LoyaltyProgramResult
	{
		[JsonProperty("programId")]
		public Guid ProgramId { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("operations")]
		public LoyaltyOperation[] Operations { get; set; }
	}
}
