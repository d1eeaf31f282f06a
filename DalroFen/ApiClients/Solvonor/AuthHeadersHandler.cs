/*
 * Message handler that stamps each outgoing request with a session key before passing it to its
 * own inner HttpClientHandler. The key is fetched from the holder on every send rather than cached
 * here, so the request carries whatever key the holder returns at that moment. PosApiClient gives
 * each of its HttpClients a separate instance.
 */
namespace DalroFen.ApiClients.Solvonor
{
    using System.Net.Http;
    using System.Net.Sockets;
    using System.Threading.Tasks;
    using Dto;
    using Helpers;
    using Services;

    internal sealed class AuthHeadersHandler : DelegatingHandler
    {
        private readonly ISessionKeyHolder _holder;

        public AuthHeadersHandler(ISessionKeyHolder holder)
            : base(new HttpClientHandler())
        {
            _holder = holder;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
            System.Threading.CancellationToken cancellationToken)
        {
            request = AddSessionHeader(request);

            return base.SendAsync(request, cancellationToken);
        }

        private HttpRequestMessage AddSessionHeader(HttpRequestMessage httpRequestMessage)
        {
            var key = _holder.GetSessionKey();
            httpRequestMessage.Headers.Add(VelreniaHttpHeaders.SessionKey, key);
            return httpRequestMessage;
        }
    }
}
