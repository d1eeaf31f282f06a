/*
 * Sends the observer's stop list to the API client on a timer, skipping any tick where it equals
 * the last list sent. A lock drops overlapping ticks, and errors are logged without being
 * rethrown.
 */
using System;
using System.Threading;
using DalroFen.ApiClients.Solvonor;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Observers;

namespace DalroFen.Services
{
    public sealed class StopListSender: IDisposable
    {
        public ILog Log { private get; set; } = NullLogger.Instance;
        private readonly IMenuObserver _menuObserver;
        private readonly ITimer _sendTimer;
        private readonly IApiClient _apiClient;
        private readonly object _lockObj = new object();

        public StopListSender(IMenuObserver menuObserver, IApiClient apiClient, Func<TimerCallback, int, int, ITimer> timerFactory)
        {
            _menuObserver = menuObserver;
            _apiClient = apiClient;

            _sendTimer = timerFactory(SendStopList, 2000, Settings.UpdateStopListInterval);
        }

        public void Dispose()
        {
            _sendTimer.Dispose();
        }

        /// <summary>
        /// Updated only after SendStopList returns, so a failed send leaves it unchanged and the
        /// next tick sends the same list again.
        /// </summary>
        private StopList _lastStopList = new StopList();
        
        private void SendStopList(object o)
        {
            if (!Monitor.TryEnter(_lockObj))
            {
                return;
            }

            try
            {
                var currentStopList = _menuObserver.StopList;
                // The check uses the == operator, so whether a list counts as unchanged depends on
                // how StopList defines that operator.
                if (_lastStopList == currentStopList)
                {
                    return;
                }
                _apiClient.SendStopList(currentStopList);
                _lastStopList = currentStopList;
            }
            catch (Exception e)
            {
                Log.Error($"Error occurred during SendStopList", e);
            }
            finally
            {
                Monitor.Exit(_lockObj);
            }
        }
    }
}
