/*
 * Guest phone and email for one order; unset contacts stay null.
 */
using System;

namespace DalroFen.ApiClients.Solvonor.Dto
{
	public class GuestContactsForOrder
	{
		public Guid OrderId { get; set; } = Guid.Empty;
		public string Phone { get; set; } = null;
		public string Email { get; set; } = null;
	}
}
