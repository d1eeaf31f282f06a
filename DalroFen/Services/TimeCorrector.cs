/*
 * Stores the offset between the local clock and a server-reported time, and applies it to request
 * timestamps and to the current UTC time. The offset is zero until SetServerTime is called.
 */
using System;
using DalroFen.ApiClients.Solvonor.Dto;

namespace DalroFen.Services
{
    public sealed class TimeCorrector
    {
        public ILog Log { private get; set; } = NullLogger.Instance;

        public void SetServerTime(DateTimeOffset serverTime)
        {
            // Positive when the local clock is ahead, e.g. local 12:00:10 against server 12:00:00
            // gives +10 s.
            var timeSpan = DateTimeOffset.Now - serverTime.ToLocalTime();
            _serverTimeDiff = timeSpan;
            Log.Info($"ServerTimeDiff = {timeSpan}");
        }
        
        public bool IsTimeoutExpired(IRequest request, TimeSpan timeout)
        {
            var srcTime = request.TimeCreated.ToLocalTime();
            // Moves the server-side creation time onto the local clock. With +10 s, a request
            // created at 12:00:00 server time counts from 12:00:10 local.
            var dstTime = srcTime + _serverTimeDiff;

            var elapsed = DateTime.Now - dstTime;
            return elapsed > timeout;
        }

        public DateTime GetServerUtcTime()
        {
            return DateTime.UtcNow - _serverTimeDiff;
        }

        private TimeSpan _serverTimeDiff = TimeSpan.FromMilliseconds(0);
    }
}
