/*
 * Logging at info, warning and error levels; Error also has an overload with an exception.
 */
using System;

namespace DalroFen.Services
{
    public interface ILog
    {
        void Info(string message);
        void Warn(string message);
        void Error(string message);
        void Error(string message, Exception exception);
    }
}
