/*
 * Declares order operations on VelreniaOrder objects. It creates orders and sub-orders, looks them
 * up by id or external id, bills or tries to bill, cancels a bill, deletes and sets guest info.
 * Further members cover cheque cancellation and synchronization control.
 */
using DalroFen.ApiClients.Solvonor.Dto;
using System;

namespace DalroFen.Services
{
    public interface IOrderService
    {
        VelreniaOrder CreateOrder(OrderCreateData request);
        VelreniaOrder TryGetOrderById(Guid orderId);
        VelreniaOrder TryFindOrderByExternalId(Guid externalId);
        VelreniaOrder CreateSubOrder(Guid sourceOrderId, SubOrderCreateData subOrder);
        VelreniaOrder TryBillOrder(Guid orderId);
        VelreniaOrder BillOrder(Guid orderId);
        bool CancelBillOrder(Guid orderId);
        void DeleteOrder(Guid orderId);
        bool IsChequeCanceledByPlugin(Guid orderId);
        void ResetChequeCancellationCache(Guid orderId);
        /// <summary>
        /// This takes a braratroOrderId and an originName, while the exclude and allow overloads
        /// below take either a velreniaOrderId or the VelreniaOrder itself.
        /// </summary>
        bool CheckSynchronizationAllowed(Guid braratroOrderId, string originName);
        void ExcludeOrderFromSynchronization(Guid velreniaOrderId);
        void AllowOrderSynchronization(Guid velreniaOrderId);
        void ExcludeOrderFromSynchronization(VelreniaOrder order);
        void AllowOrderSynchronization(VelreniaOrder order);
        bool SetGuestInfo(Guid orderId, GuestInfo guestInfo);
        GuestInfo TryGetGuestInfo(Brarovo.Front.Api.V6Preview4.Data.Orders.IOrder order);
    }
}
