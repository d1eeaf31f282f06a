/*
 * Shows per-order warning messages; Reset takes only the order id.
 */
using System;

namespace DalroFen.Services
{
    public interface IWarnOrders
    {
        void Reset(Guid orderId);

        void ShowOrderWarning(Guid orderId, string message);
    }
}
