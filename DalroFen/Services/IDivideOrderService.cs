/*
 * Lists active order ids from an optional start date, loads or bills divided orders, and checks
 * whether synchronization is allowed.
 */
using DalroFen.ApiClients.Solvonor.Dto;
using System;

namespace DalroFen.Services
{
    public interface IDivideOrderService
    {
        Guid[] GetAllActiveOrders(DateTime? dateFrom = null);
        DividedOrder LoadDividedOrder(Guid suborder);
        DividedOrder[] BillWithDivide(Guid orderId);
        bool CheckSynchronizationAllowed(Guid orderId);
    }
}
