/*
 * Exception carrying the status code, reason phrase and URI of a failed HTTP request; ApiClient
 * inspects it to decide on a session reset and a retry. ToString formats all three values for
 * logs.
 */
namespace DalroFen.ApiClients.Solvonor
{
    using System;
    using System.Net;

    public sealed class CustomHttpException : Exception
    {
        public Uri RequestUri { get; }

        public HttpStatusCode StatusCode { get; }

        public string ReasonPhrase { get; }

        public CustomHttpException(HttpStatusCode statusCode, string reasonPhrase, Uri requestUri)
        {
            StatusCode = statusCode;
            ReasonPhrase = reasonPhrase;
            RequestUri = requestUri;
        }

        public override string ToString()
        {
            return $"CustomHttpException: statusCode:{StatusCode}, reasonPhrase:{ReasonPhrase}, uri:{RequestUri}";
        }
    }
}
