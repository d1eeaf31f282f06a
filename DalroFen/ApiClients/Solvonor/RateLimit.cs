/*
 * Fixed-window limiter that allows up to 60 calls per one-minute window; once a window exceeds
 * that, it refuses every call for an hour. State is kept per instance and updated on each
 * IsAllowed call using local DateTime.Now.
 */
namespace DalroFen.ApiClients.Solvonor
{
    using System;

    public class RateLimit
    {
        private const int MaxRequestByPeriod = 60;
        private static readonly TimeSpan ratePeriod = TimeSpan.FromMinutes(1);
        private static readonly TimeSpan lockPeriod = TimeSpan.FromHours(1);
        private DateTime startPeriod;
        private DateTime? lockedTo;
        private int requestAmount;

        public RateLimit()
        {
            this.startPeriod = DateTime.Now;
            this.lockedTo = null;
            this.requestAmount = 0;
        }

        /// <summary>
        /// Calls 1 to 60 inside a window raise the count to 60 and return true. Call 61 raises it
        /// to 61, sets the lock and returns false. The first call after a window expires resets the
        /// count to 0 and is allowed. The first call after a lock expires restarts the window and
        /// counts as 1.
        /// </summary>
        public bool IsAllowed()
        {
            if (lockedTo.HasValue)
            {
                if (lockedTo.Value > DateTime.Now)
                {
                    return false;
                }
                else
                {
                    requestAmount = 0;
                    startPeriod = DateTime.Now;
                    lockedTo = null;
                }
            }

            if (startPeriod.Add(ratePeriod) > DateTime.Now)
            {
                requestAmount++;
            }
            else
            {
                startPeriod = DateTime.Now;
                requestAmount = 0;
            }

            if (requestAmount <= MaxRequestByPeriod)
            {
                return true;
            }
            else
            {
                lockedTo = DateTime.Now.Add(lockPeriod);
                return false;
            }
        }
    }
}
