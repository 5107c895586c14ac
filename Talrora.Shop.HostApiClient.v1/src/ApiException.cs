/*
 * Carries a failed call's status code, raw response text and merged response and content headers;
 * ClientBase throws it for any status outside 2xx and 304, with no inner exception.
 */
namespace Talrora.Shop.HostApiClient.v1
{
    using System;
    using System.Collections.Generic;

    public partial class ApiException : Exception
    {
        public ApiException(string message, int statusCode, string response, IReadOnlyDictionary<string, IEnumerable<string>> headers, Exception innerException)
            : base(message, innerException)
        {
            StatusCode = statusCode;
            Response = response;
            Headers = headers;
        }

        public int StatusCode { get; }

        public string Response { get; }

        public IReadOnlyDictionary<string, IEnumerable<string>> Headers { get; }
    }
}
