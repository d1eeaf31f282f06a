using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.View;

namespace DalroFen.Observers
{
    public interface IOrdersSynchronizer
    {
        void AddOrderToSyncQueue(IOrder order);
    }
}
