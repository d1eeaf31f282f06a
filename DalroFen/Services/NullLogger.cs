/*
 * Implements ILog as a single shared instance that discards every message; other classes use it as
 * their default Log until a real logger is set.
 */
using System;

namespace DalroFen.Services
{
    internal sealed class NullLogger : ILog
    {
        public static NullLogger Instance { get; } = new NullLogger();

        public void Info(string message)
        {
            // ignore
        }

        public void Warn(string message)
        {
            // ignore
        }

        public void Error(string message)
        {
            // ignore
        }

        public void Error(string message, Exception exception)
        {
            // ignore
        }
    }
}
