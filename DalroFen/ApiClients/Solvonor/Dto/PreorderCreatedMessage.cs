/*
 * Preorder announcement whose nullable fields may be absent. Unless set, IsPaid is true and
 * GuestsAmount is one.
 */
using System;
namespace DalroFen.ApiClients.Solvonor.Dto
{
    public sealed class PreorderCreatedMessage
    {
        public DateTimeOffset? CreationTime { get; set; }
        public Guid? OrderExternalId { get; set; }
        public string OrderNumber { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string PickupMessage { get; set; }
        public bool? IsTakeaway { get; set; }
        public bool IsPaid { get; set; } = true;
        public int GuestsAmount { get; set; } = 1;
        public string Comment { get; set; }
        /// <summary>
        /// The delivery address is plain text here, not the structured DeliveryAddres type.
        /// </summary>
        public string DeliveryAddress { get; set; }
    }
}
