/*
 * Fetches a session key with a GET to api/session, passing the escaped login and password from
 * VelreniaCred as query parameters, and returns the response body as a string.
 */
namespace DalroFen.ApiClients.Solvonor
{
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Helpers;
    using Services;

    internal class SessionKeyLoader : ISessionKeyLoader, IDisposable
    {
        private readonly HttpClient client;
        private readonly Uri requestUri;

        public SessionKeyLoader(VelreniaCred velreniaCred)
        {
            requestUri = new Uri("api/session?userId=" + Uri.EscapeDataString(velreniaCred.Login) + "&userSecret=" + Uri.EscapeDataString(velreniaCred.Password), UriKind.Relative);


            // disposeHandler is false, so Dispose releases the client but not this
            // HttpClientHandler.
            client = new HttpClient(new HttpClientHandler(), false)
            {
                Timeout = TimeSpan.FromMilliseconds(Settings.HttpRequestTimeoutMs),
                BaseAddress = new Uri(velreniaCred.BaseUri)
            };
        }

        public async Task<string> LoadSessionKey()
        {
            // After the status check, the body is read synchronously with .Result inside this
            // async method.
            using (var response = await client.GetAsync(requestUri))
            {
                response.CustomEnsureSuccessStatusCode();
                return response.Content
                           .ReadAsStringAsync()
                           .Result
                           .Trim('"'); // содержит лишние кавычки
            }
        }

        public void Dispose()
        {
            client.Dispose();
        }
    }
}
