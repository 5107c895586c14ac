/*
 * Holds an HTTP response's status code and headers; the generic subclass adds a typed result and
 * hands code and headers to the base constructor, so both levels expose the same values.
 */
namespace Talrora.Shop.HostApiClient.v1
{
    using System.Collections.Generic;

    public partial class SwaggerResponse
    {
        public SwaggerResponse(int statusCode, IReadOnlyDictionary<string, IEnumerable<string>> headers)
        {
            StatusCode = statusCode;
            Headers = headers;
        }

        public int StatusCode { get; }

        /// <summary>
        /// Kept as the reference passed in, with no copy.
        /// </summary>
        public IReadOnlyDictionary<string, IEnumerable<string>> Headers { get; }
    }

    public partial class SwaggerResponse<TResult> : SwaggerResponse
    {
        public SwaggerResponse(int statusCode, IReadOnlyDictionary<string, IEnumerable<string>> headers, TResult result) : base(statusCode, headers)
        {
            Result = result;
        }

        public TResult Result { get; }
    }
}
