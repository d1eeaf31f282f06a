/*
 * Shows a warning notification at most once per order id until Reset clears that id. A lock on the
 * HashSet serializes Add and Remove across threads.
 */
using System;
using System.Collections.Generic;
using DalroFen.ApiClients.Solvonor.Dto;

namespace DalroFen.Services
{
    public sealed class WarnOrders : IWarnOrders
    {
        public WarnOrders(INotificationsService notificationsService)
        {
            _notificationsService = notificationsService;
        }

        public void Reset(Guid orderId)
        {
            lock (_warnOrders)
            {
                _warnOrders.Remove(orderId);
            }
        }

        public void ShowOrderWarning(Guid orderId, string message)
        {
            lock (_warnOrders)
            {
                // Add returns false for an id already warned, so later messages for it are
                // suppressed even when their text differs.
                if (_warnOrders.Add(orderId))
                {
                    _notificationsService.AddMessage(message, MessageLevel.Warning);
                }
            }
        }

        private readonly INotificationsService _notificationsService;
        private readonly HashSet<Guid> _warnOrders = new HashSet<Guid>();
    }
}
