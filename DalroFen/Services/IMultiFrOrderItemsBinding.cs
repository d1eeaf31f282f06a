/*
 * Binds item ids to orders. RegisterOrder takes an order with its items, both TryAddParentId
 * overloads return a bool, and FillParentId works on a VelreniaOrder.
 */
using System;
using System.Collections.Generic;
using DalroFen.ApiClients.Solvonor.Dto;

namespace DalroFen.Services
{
    // ReSharper disable once InconsistentNaming
    public interface IMultiFrOrderItemsBinding
    {
        void RegisterOrder(Guid orderId, IEnumerable<Guid> orderItems);
        bool TryAddParentId(Guid orderId);
        bool TryAddParentId(Guid orderId, Guid parentId);
        void ClearOrderInfo(Guid orderId);
        void FillParentId(VelreniaOrder velreniaOrder);
    }
}
