/*
 * Holds one in-memory set of order ids excluded from synchronization. Velrenia ids and braratro
 * ids share that set, and a log line is written only when the set actually changes.
 * CheckSynchronizationAllowed rejects an excluded braratro id. For the origin "Solvonor" it also
 * reads the order's "VelreniaId" attribute and rejects the order when that id is excluded.
 */
using System;
using System.Collections.Concurrent;
using DalroFen.Repositories;

namespace DalroFen.Services
{
    public sealed class SyncSemaphore
    {
        public SyncSemaphore(IOrdersRepository ordersRepository)
        {
            _ordersRepository = ordersRepository;
        }

        public ILog Log { private get; set; } = NullLogger.Instance;

        public void ExcludeOrderFromSynchronizationByVelreniaId(Guid velreniaId)
        {
            // TryAdd returns false for an id already excluded, so repeated exclusion is silent.
            if (_excludeFromSynchronization.TryAdd(velreniaId, true))
            {
                Log.Info($"Order with velrenia id {velreniaId} excluded from synchronization");
            }
        }

        public void AllowOrderSynchronizationByVelreniaId(Guid velreniaId)
        {
            if (_excludeFromSynchronization.TryRemove(velreniaId, out _))
            {
                Log.Info($"Order with velrenia id {velreniaId} included to synchronization");
            }
        }

        public void ExcludeOrderFromSynchronizationByBraratroId(Guid braratroId)
        {
            if (_excludeFromSynchronization.TryAdd(braratroId, true))
            {
                Log.Info($"Order with braratro id {braratroId} excluded from synchronization");
            }
        }

        public void AllowOrderSynchronizationByBraratroId(Guid braratroId)
        {
            if (_excludeFromSynchronization.TryRemove(braratroId, out _))
            {
                Log.Info($"Order with braratro id {braratroId} included to synchronization");
            }
        }

        public bool CheckSynchronizationAllowed(Guid braratroOrderId, string originName)
        {
            var excluded = _excludeFromSynchronization.ContainsKey(braratroOrderId);
            if (excluded) return false;
            
            // The comparison is ordinal and case-sensitive; any other origin is allowed once the
            // braratro id is not excluded.
            if (originName != "Solvonor") return true;            
            
            // Example outcomes for the "Solvonor" origin: an unknown order gives false; a missing
            // or non-GUID "VelreniaId" gives true; an excluded velrenia id gives false.
            var braratroOrder = _ordersRepository.TryGetOrderById(braratroOrderId);
            if (braratroOrder == null) return false;
            
            var velreniaIdAttr = _ordersRepository.TryGetOrderExternalDataByKey(braratroOrder, "VelreniaId");
            return velreniaIdAttr == null || !Guid.TryParse(velreniaIdAttr, out Guid velreniaId) 
                   || !_excludeFromSynchronization.ContainsKey(velreniaId);
        }
        
        private readonly ConcurrentDictionary<Guid, bool> _excludeFromSynchronization = new ConcurrentDictionary<Guid, bool>();
        private readonly IOrdersRepository _ordersRepository;
    }
}
