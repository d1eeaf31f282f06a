/*
 * Adapts the Brarovo Front API V6Preview4 logger to the application's ILog interface, forwarding
 * each Info, Warn and Error call unchanged, including the overload that carries an exception.
 */
using System;

namespace DalroFen.Services
{
    public sealed class LogV6 : ILog
    {
        private readonly Brarovo.Front.Api.V6Preview4.ILog _log;

        public LogV6(Brarovo.Front.Api.V6Preview4.ILog log)
        {
            _log = log;
        }

        public void Info(string message)
        {
            _log.Info(message);
        }

        public void Warn(string message)
        {
            _log.Warn(message);
        }

        public void Error(string message)
        {
            _log.Error(message);
        }

        public void Error(string message, Exception exception)
        {
            _log.Error(message, exception);
        }
    }
}
