/*
 * An immutable pair of an order-item id and the amount of that item to move.
 */
using System;

namespace DalroFen.Services
{
    public sealed class TransferDish
    {
        public Guid ItemId { get; }
        public decimal Amount { get; }

        public TransferDish(Guid itemId, decimal amount)
        {
            ItemId = itemId;
            Amount = amount;
        }
    }
}
