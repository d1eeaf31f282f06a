/*
 * Reply for ConfirmPayOrder: Success, plus NeedRetry and ErrorReason on failure, and an optional
 * processing time for the guest.
 */
using System;

namespace DalroFen.ApiClients.Solvonor.Dto
{
	public sealed class PayOrderResult : IRequestResult
	{
		public long RequestIndex { get; set; }

		public string Message { get; set; }

		public Guid GuestId { get; set; }

		public TimeSpan? ProcessingTime { get; set; }

		public bool Success { get; set; }

		public bool NeedRetry { get; set; }

		public PayOrderErrorReason ErrorReason { get; set; }
	}
}
