/*
 * Keeps an in-memory map from order-item ids to an order id, and combines it with the "ParentId"
 * external-data attribute stored through the orders repository to decide which order is another
 * order's parent. RegisterOrder fills the map and ClearOrderInfo empties it for one order. The
 * TryAddParentId overloads and FillParentId first look for an already stored, parseable "ParentId"
 * and fall back to the map only when none exists. Orders that carry a non-empty "VelreniaId"
 * attribute are treated as their own parent and never looked up in the map. The map lives only as
 * long as this instance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Repositories;

namespace DalroFen.Services
{
    public sealed class MultiFrOrderItemsBinding : IMultiFrOrderItemsBinding
    {
        public MultiFrOrderItemsBinding(IOrdersRepository ordersRepository)
        {
            _ordersRepository = ordersRepository;
        }

        /// <summary>
        /// Items already bound keep their binding, and only unbound items are added. When an
        /// already bound item is met, its order id replaces orderId for the items after it, so the
        /// result depends on item order. Example: registering order Y with items A (bound to X)
        /// then B binds B to X; with B then A, B is bound to Y.
        /// </summary>
        public void RegisterOrder(Guid orderId, IEnumerable<Guid> orderItems)
        {
            foreach (var item in orderItems)
            {
                if (_orderItemsBindings.TryGetValue(item, out var oldOrderId))
                {
                    // порядок уже существует, наша задача заменить id в соответствии с тем внешним id, который мы знаем
                    orderId = oldOrderId;
                }
                else
                {
                    // кладем в наш словарик
                    _orderItemsBindings.TryAdd(item, orderId);
                }
            }
        }

        /// <summary>
        /// Returns true without writing when a parent is already stored, or when the repository
        /// returns no item list. An order with a "VelreniaId" attribute gets its own id as parent.
        /// Otherwise the parent is the order bound to its first registered item, or the order
        /// itself. Example: order O with items [C, D], where only D is bound to P, stores
        /// "ParentId" = P; with neither bound it stores O.
        /// </summary>
        public bool TryAddParentId(Guid orderId)
        {
            if (TryGetParentOrderId(orderId) != null) return true;
            
            if (CreatedByPlugin(orderId))
                return _ordersRepository.AddOrderExternalData(orderId, "ParentId", orderId.ToString());

            var orderItems = _ordersRepository.GetOrderItemIds(orderId);
            if (orderItems == null) return true;
            
            var parentId = TryGetParentOrderId(orderItems) ?? orderId;
            
            return _ordersRepository.AddOrderExternalData(orderId, "ParentId", parentId.ToString());
        }

        public bool TryAddParentId(Guid orderId, Guid parentId)
        {
            // The || short-circuits, so the given parentId is written only when no parseable
            // "ParentId" is stored yet.
            return TryGetParentOrderId(orderId) != null || _ordersRepository.AddOrderExternalData(orderId, "ParentId", parentId.ToString());
        }

        /// <summary>
        /// Items are checked in enumeration order and the first bound item wins; an empty sequence
        /// or one with no bound items yields null.
        /// </summary>
        public Guid? TryGetParentOrderId(IEnumerable<Guid> orderItems)
        {
            foreach (Guid item in orderItems)
            {
                if (_orderItemsBindings.TryGetValue(item, out Guid orderId))
                    return orderId;
            }

            return null;
        }

        private Guid? TryGetParentOrderId(Guid orderId)
        {
            var braratroOrder = _ordersRepository.TryGetOrderById(orderId);
            // An unknown order, a missing attribute or a value that is not a GUID all yield null,
            // meaning "no parent stored".
            if (braratroOrder == null) return null;

            var parentIdAttribute = _ordersRepository.TryGetOrderExternalDataByKey(braratroOrder,
                "ParentId");
            return Guid.TryParse(parentIdAttribute, out var parentId) ? parentId : default(Guid?);
        }

        private bool CreatedByPlugin(Guid orderId)
        {
            var braratroOrder = _ordersRepository.TryGetOrderById(orderId);
            if (braratroOrder == null) return false;

            var velreniaIdAttribute =
                _ordersRepository.TryGetOrderExternalDataByKey(braratroOrder, "VelreniaId");
            // An unknown order or an empty or missing "VelreniaId" value counts as not created by
            // the plugin.
            return !string.IsNullOrEmpty(velreniaIdAttribute);
        }

        public void ClearOrderInfo(Guid orderId)
        {
            // Keys are copied to an array first and removed afterwards, so a binding added for the
            // same order after the snapshot survives.
            var keys = _orderItemsBindings
                .Where(kvp => kvp.Value == orderId)
                .Select(kvp => kvp.Key)
                .ToArray();
            
            foreach (var key in keys)
            {
                _orderItemsBindings.TryRemove(key, out _);
            }
        }

        public void FillParentId(VelreniaOrder velreniaOrder)
        {
            // A null order is ignored.
            if (velreniaOrder == null) return;

            var parentOrderId = TryGetParentOrderId(velreniaOrder.Id);
            // A stored parent wins. Without one, orders that have "VelreniaId" keep their ParentId
            // unchanged, and the rest get the binding of their items, which may be null.
            if (parentOrderId != null) 
                velreniaOrder.ParentId = parentOrderId;
            else if (!CreatedByPlugin(velreniaOrder.Id))
                velreniaOrder.ParentId = TryGetParentOrderId(velreniaOrder.Items.Select(i => i.Id));
        }
        
        private readonly IOrdersRepository _ordersRepository;
        /// <summary>
        /// Key is an order-item id and value is the order id it is bound to. ConcurrentDictionary
        /// allows calls from several threads.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, Guid> _orderItemsBindings = new ConcurrentDictionary<Guid, Guid>();
    }
}
