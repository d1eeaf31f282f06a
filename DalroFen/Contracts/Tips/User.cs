namespace DalroFen.Contracts.Tips
{
	using System;
	using Newtonsoft.Json;

	/// <summary>
	/// Phone and Name stay null when absent from the JSON.
	/// </summary>
	public class User
	{
		[JsonProperty("id")]
		public Guid Id { get; set; }

		[JsonProperty("phone")]
		public string Phone { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }
	}
}
