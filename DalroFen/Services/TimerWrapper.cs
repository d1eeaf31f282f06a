/*
 * Wraps a System.Threading.Timer as ITimer; the static Factory has the callback, due-time and
 * period signature that PrechequeRequestProcessor takes as its timer factory.
 */
using System.Threading;

namespace DalroFen.Services
{
    internal sealed class TimerWrapper : ITimer
    {
        private readonly Timer _timer;

        public static ITimer Factory(TimerCallback callback, int dueTime, int period)
        {
            return new TimerWrapper(callback, dueTime, period);
        }

        private TimerWrapper(TimerCallback callback, int dueTime, int period)
        {
            // The callback receives null as its state; dueTime and period are in milliseconds.
            _timer = new Timer(callback, null, dueTime, period);
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
