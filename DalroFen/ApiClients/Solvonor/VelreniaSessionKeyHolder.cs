/*
 * Caches one session key from an ISessionKeyLoader and treats it as valid for ten minutes after
 * loading. GetSessionKey returns the cached key without locking while it is valid. Otherwise it
 * reloads the key under a lock with a second check, so concurrent callers cause one load. A
 * CustomHttpException reporting an expired client session clears the cache before being rethrown.
 */
using DalroFen.Helpers;
using DalroFen.Services;
using System;
using System.Diagnostics;
using System.Net;

namespace DalroFen.ApiClients.Solvonor
{
    public sealed class VelreniaSessionKeyHolder : ISessionKeyHolder
    {
        private readonly TimeSpan _sessionKeyRenewTimeout = TimeSpan.FromMinutes(10);
        private readonly ISessionKeyLoader _keyLoader;
        private readonly object _syncObj = new object();
        private string _sessionKey;

        public VelreniaSessionKeyHolder(ISessionKeyLoader keyLoader, string baseUri)
        {
            BaseUri = baseUri;
            _keyLoader = keyLoader;
        }

        public string BaseUri { get; }

        // Время актуальности ключа сессии
        private DateTime SessionValidTime { get; set; } = DateTime.MinValue;

        public ILog Log { private get; set; } = NullLogger.Instance;

        public string GetSessionKey()
        {
            if (IsSessionValid())
                return _sessionKey;

            lock (_syncObj)
            {
                string oldKey = _sessionKey;
                // Обновлять токен нужно только в том случае, если срок действия текущего ключа уже истёк. 
                if (IsSessionValid())
                    return _sessionKey;

                var sw = Stopwatch.StartNew();
                try
                {
                    if (!rateLimit.IsAllowed())
                    {
                        throw new WebException("Too many requests");
                    }

                    _sessionKey = _keyLoader.LoadSessionKey().Result;
                    // The deadline uses local DateTime.Now, ten minutes from this point.
                    SessionValidTime = DateTime.Now + _sessionKeyRenewTimeout;
                }
                catch (CustomHttpException e)
                {
                    if (e.IsClientSessionExpired())
                        ResetSessionKey();

                    throw;
                }

                Log?.Info($"Session key renewed at {sw.ElapsedMilliseconds} ms. Changed:{oldKey != _sessionKey}");
                return _sessionKey;
            }
        }

        /// <summary>
        /// Clears both the key and the deadline, so the next GetSessionKey reloads.
        /// </summary>
        public void ResetSessionKey()
        {
            lock (_syncObj)
            {
                SessionValidTime = DateTime.MinValue;
                _sessionKey = null;
            }
        }

        /// <summary>
        /// The initial DateTime.MinValue deadline makes the first call load a key.
        /// </summary>
        private bool IsSessionValid()
        {
            return DateTime.Now < SessionValidTime && !string.IsNullOrEmpty(_sessionKey);
        }

        /// <summary>
        /// Static, so every holder in the process shares this limit.
        /// </summary>
        private static readonly RateLimit rateLimit = new RateLimit();
    }
}
