using System;
using DalroFen.ApiClients.Solvonor.Dto;

namespace DalroFen.Services
{
    public sealed class TimeCorrector
    {
        public ILog Log { private get; set; } = NullLogger.Instance;

        public void SetServerTime(DateTimeOffset serverTime)
        {
            var timeSpan = DateTimeOffset.Now - serverTime.ToLocalTime();
            _serverTimeDiff = timeSpan;
            Log.Info($"ServerTimeDiff = {timeSpan}");
        }
        
        public bool IsTimeoutExpired(IRequest request, TimeSpan timeout)
        {
            var srcTime = request.TimeCreated.ToLocalTime();
            var serverTimeDiff = _serverTimeDiff;
            var dstTime = srcTime + serverTimeDiff;

            var timeout1 = DateTime.Now - dstTime;
            return timeout1 > timeout;
        }

        public DateTime GetServerUtcTime()
        {
            return DateTime.UtcNow - _serverTimeDiff;
        }

        private TimeSpan _serverTimeDiff = TimeSpan.FromMilliseconds(0);
    }
}
