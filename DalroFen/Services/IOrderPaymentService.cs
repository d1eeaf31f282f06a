/*
 * Pays and closes an order, and updates payments, with onlyInternal defaulting to false.
 */
using DalroFen.Contracts.Payments;
using System;

namespace DalroFen.Services
{
    public interface IOrderPaymentService
    {
        void PayAndClose(Guid orderId);
        void UpdatePayments(OrderPayment request, bool onlyInternal = false);
    }
}
