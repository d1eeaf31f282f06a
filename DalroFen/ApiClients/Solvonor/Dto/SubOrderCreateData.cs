using Newtonsoft.Json;
using System;

namespace DalroFen.ApiClients.Solvonor.Dto
{
	/// <summary>
	/// JsonProperty fixes the wire name of every field except GuestInfo, which follows serializer
	/// settings. PrintPrecheque has no initializer and is false unless the sender sets it.
	/// </summary>
	public sealed class SubOrderCreateData
	{
		// Id родительского заказа
		[JsonProperty("subOrderId")]
		public Guid SubOrderId { get; set; }

		// Информация о госте, разделяющем счет
		public GuestInfo GuestInfo { get; set; }

		// Блюда разделенного счета
		[JsonProperty("subOrderItems")]
		public SubOrderItem[] SubOrderItems {get; set;}

		// Флаг печати предчека (всегда true, кроме кейсов когда мы делим заказ на пречеке, после печати пречека возможно доделение счета)
		[JsonProperty("printPrecheque")]
		public bool PrintPrecheque { get; set; }
	}

	public class SubOrderItem
	{
		// Код блюда на стороне плазиуса
		[JsonProperty("productCode")]
		public string ProductCode { get; set; }

		// ID отдельной позиции после формирования nomenclature из меню
		[JsonProperty("productPositionId")]
		public Guid ProductPositionId { get; set; }

		// Кол-во блюд
		[JsonProperty("amount")]
		public decimal Amount { get; set; }
	}
}
