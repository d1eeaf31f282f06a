/*
 * Describes a payment for an order as JSON: the organization and order it belongs to, the guest,
 * the payment items and the discounts. ToString gives a one-line form for logs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using DalroFen.ApiClients.Solvonor.Dto;

// ReSharper disable once CheckNamespace
namespace DalroFen.Contracts.Payments
{
	public sealed class OrderPayment
	{
		[JsonProperty("organizationId")]
		public Guid OrganizationId { get; set; }

		[JsonProperty("orderId")]
		public Guid OrderId { get; set; }

		[JsonProperty("externalId")]
		public Guid ExternalId { get; set; }

		[JsonProperty("guest")]
		public GuestInfo Guest { get; set; }

		[JsonProperty("paymentItems")]
		public List<PaymentItem> PaymentItems { get; set; }

		[JsonProperty("discounts")]
		public OrderDiscount Discounts { get; set; }

		public override string ToString()
		{
			// PaymentItems must be set before this is called, since Select on a null list throws.
			// Items are joined with ';', e.g. 'card: 100;bonus: 20'.
			return $"Id: {ExternalId}, SolvonorId={OrderId} OrganizationId: {OrganizationId}, PaymentItems: {string.Join(";", PaymentItems.Select(pi => pi.ToString()))}";
		}
	}
}
