/*
 * Accepts orders one at a time into a synchronization queue.
 */
using Brarovo.Front.Api.V6Preview4.Data.Orders;
using Brarovo.Front.Api.V6Preview4.Data.View;

namespace DalroFen.Observers
{
    public interface IOrdersSynchronizer
    {
        void AddOrderToSyncQueue(IOrder order);
    }
}
