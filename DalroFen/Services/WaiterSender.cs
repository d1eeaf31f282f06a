/*
 * Pushes the users returned by the operation service to the API client as waiters, on a periodic
 * timer and whenever the notification service reports a user change. An overlapping send is
 * skipped through Monitor.TryEnter, and errors are logged, never thrown. Dispose sets a flag
 * checked before each send, then unsubscribes and stops the timer.
 */
using System;
using System.Diagnostics;
using System.Reactive;
using System.Threading;
using Brarovo.Front.Api.V6Preview4;
using Brarovo.Front.Api.V6Preview4.Data.Common;
using Brarovo.Front.Api.V6Preview4.Data.Security;
using Brarovo.Front.Api.V6Preview4.UI;
using DalroFen.ApiClients.Solvonor;
using DalroFen.ApiClients.Solvonor.Dto;

namespace DalroFen.Services
{
    public sealed class WaiterSender : IDisposable
    {
        public ILog Log { private get; set; } = NullLogger.Instance;
        
        public WaiterSender(IOperationService operationService, INotificationService notificationService,
            IApiClient apiClient, Func<TimerCallback, int, int, ITimer> timerFactory)
        {
            _operationService = operationService;
            _notificationService = notificationService;
            _apiClient = apiClient;
            _sendTimer = timerFactory(SendWaiters, 20000, Settings.UpdateWaitersIntervalMs);
            _userChangedSubscription= _notificationService.UserChanged.Subscribe(OnUserChanged);
        }

        public void Dispose()
        {
            _disposed = true;
            _userChangedSubscription.Dispose();
            _sendTimer.Dispose();
        }

        private void OnUserChanged(EntityChangedEventArgs<IUser> args)
        {
            if (_disposed) return;
            // A user change sends at once on the notifying thread; if a timer send holds the lock,
            // this one is skipped.
            SendWaiters(null);
        }
        
        private void SendWaiters(object state)
        {
            if (_disposed) return;

            // A send already in progress makes this call return without sending.
            if (!Monitor.TryEnter(_lockObj)) return;
            try
            {
                SendWaitersUnsafe();
            }
            catch (Exception ex)
            {
                Log.Error("Error occurred during SendWaiters", ex);
            }
            finally
            {
                Monitor.Exit(_lockObj);
            }
        }

        private void SendWaitersUnsafe()
        {
            var sw = Stopwatch.StartNew();
            
            var users = _operationService.GetUsers();
            
            Log.Info($"Get users completed at {sw.Elapsed}");
                        
            // The full user list is sent each time, with CellPhone mapped to Phone.
            var waiters = new WaiterInfo[users.Count];
            for (var i = 0; i < users.Count; i++)
            {
                waiters[i] = new WaiterInfo
                {
                    Id = users[i].Id,
                    Name = users[i].Name,
                    Phone = users[i].CellPhone
                };
            }
            
            // An empty array is sent when there are no users.
            _apiClient.SendWaiters(waiters);
        }

        private readonly object _lockObj = new object();

        private readonly IOperationService _operationService;
        private readonly INotificationService _notificationService;
        private readonly IApiClient _apiClient;
        
        private ITimer _sendTimer;
        private bool _disposed;
        private IDisposable _userChangedSubscription;
    }
}
