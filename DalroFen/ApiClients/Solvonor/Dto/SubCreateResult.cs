using System;
namespace DalroFen.ApiClients.Solvonor.Dto
{
	/// <summary>
	/// Status is an OrderRequestStatus, not the RequestStatus most other results use.
	/// </summary>
	public sealed class SubCreateResult : IRequestResult
	{
		// Индекс запроса
		public long RequestIndex { get; set; }

		// Текстовое описание ошибки
		public string Message { get; set; }

		// Гостевой заказ создан
		public OrderRequestStatus Status { get; set; }

		// Новый гостевой заказ
		public VelreniaOrder NewOrder { get; set; }

		// ID гостя
		public Guid GuestId { get; set; }

		// Родительский заказ, для которого разделен гостевой
		public VelreniaOrder SourceOrder { get; set; }
	}
}
