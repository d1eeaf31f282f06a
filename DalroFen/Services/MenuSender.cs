/*
 * Pushes the observer's full menu to the API client on a timer whenever it differs from the last
 * menu sent. A lock drops overlapping ticks, and errors are unwrapped and logged without being
 * rethrown.
 */
using System;
using System.Threading;
using DalroFen.ApiClients.Solvonor;
using DalroFen.ApiClients.Solvonor.Dto;
using DalroFen.Helpers;
using DalroFen.Observers;

namespace DalroFen.Services
{
    public sealed class MenuSender: IDisposable
    {
        public ILog Log { private get; set; } = NullLogger.Instance;
        private readonly IMenuObserver _menuObserver;
        private readonly ITimer _sendTimer;
        private readonly IApiClient _apiClient;
        private readonly object _lockObj = new object();
        /// <summary>
        /// A fresh FullMenu that the observer's menu is compared against on the first tick.
        /// </summary>
        private FullMenu _lastFullMenu = new FullMenu();

        public MenuSender(IMenuObserver menuObserver, IApiClient apiClient, Func<TimerCallback, int, int, ITimer> timerFactory)
        {
            _menuObserver = menuObserver;
            _apiClient = apiClient;

            _sendTimer = timerFactory(SendMenu, 4000, Settings.UpdateMenuIntervalMs);
        }

        public void Dispose()
        {
            _sendTimer.Dispose();
        }

        private void SendMenu(object state)
        {
            if (!Monitor.TryEnter(_lockObj))
            {
                return;
            }

            try
            {
                // When the menu matches the last sent one under the == comparison, the tick skips
                // both the send and the log lines.
                if (_menuObserver.FullMenu == _lastFullMenu)
                {
                    return;
                }
                Log.Info("SendMenu started");

                var update = new MenuUpdate { FullMenu = _menuObserver.FullMenu };
                _apiClient.SendMenuUpdate(update);
                // Recorded only after SendMenuUpdate returns, so after an exception the old value
                // stays and the next tick sends again.
                _lastFullMenu = update.FullMenu;
                Log.Info("SendMenu completed");
            }
            catch (Exception e)
            {
                var ex = e.Unwrap();
                Log.Error("Error occurred during send of new menu", ex);
            }
            finally
            {
                Monitor.Exit(_lockObj);
            }
        }
    }
}
