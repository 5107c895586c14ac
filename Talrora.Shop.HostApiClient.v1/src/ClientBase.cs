/*
 * Turns each host call into one HttpRequestMessage. The Get and Post helpers fix the verb, the
 * optional ETag, the body and whether a result is parsed. SendAsync then builds the query string,
 * sends the request, reads the whole reply as text and checks the status before parsing the JSON
 * into a SwaggerResponse.
 */
namespace Talrora.Shop.HostApiClient.v1
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Net.Http;
    using System.Text;

    using Newtonsoft.Json;

    /// <summary>
    /// The one request helper behind every host client. A path is relative to the HttpClient's
    /// BaseAddress; query values that are null are left out. 2xx and 304 Not Modified succeed (304
    /// with a default Result, the resource is unchanged), any other status throws ApiException.
    /// </summary>
    public abstract class ClientBase
    {
        private readonly HttpClient m_httpClient;

        protected ClientBase(HttpClient httpClient)
        {
            m_httpClient = httpClient;
        }

        protected Task<SwaggerResponse<T>> GetAsync<T>(string path, string if_None_Match, CancellationToken cancellationToken, params (string Name, object Value)[] query)
            => SendAsync<T>(HttpMethod.Get, path, if_None_Match, null, true, query, cancellationToken);

        /// <summary>
        /// Passes readResult false, so the reply text is never deserialized and Result stays
        /// default.
        /// </summary>
        protected async Task<SwaggerResponse> PostAsync(string path, object body, CancellationToken cancellationToken, params (string Name, object Value)[] query)
            => await SendAsync<object>(HttpMethod.Post, path, null, body, false, query, cancellationToken);

        protected Task<SwaggerResponse<T>> PostAsync<T>(string path, object body, CancellationToken cancellationToken, params (string Name, object Value)[] query)
            => SendAsync<T>(HttpMethod.Post, path, null, body, true, query, cancellationToken);

        private async Task<SwaggerResponse<T>> SendAsync<T>(HttpMethod method, string path, string if_None_Match, object body, bool readResult, (string Name, object Value)[] query, CancellationToken cancellationToken)
        {
            // Null values are dropped, a DateTimeOffset uses the round-trip "o" format and other
            // values the invariant culture, and each value is then escaped: take 5 with a null
            // toDate gives just take=5.
            var pairs = query.Where(p => p.Value != null)
                .Select(p => p.Name + "=" + Uri.EscapeDataString(p.Value is DateTimeOffset d ? d.ToString("o") : Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            // As with any relative URI, a BaseAddress that has a path needs a trailing slash, or
            // its last segment is replaced by this path.
            using var request = new HttpRequestMessage(method, pairs.Any() ? path + "?" + string.Join("&", pairs) : path);
            if (!string.IsNullOrEmpty(if_None_Match))
            {
                request.Headers.TryAddWithoutValidation("If-None-Match", if_None_Match);
            }

            if (body != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }

            using var response = await m_httpClient.SendAsync(request, cancellationToken);
            // The body is read before the status check so that a thrown ApiException can carry it.
            var text = await response.Content.ReadAsStringAsync(cancellationToken);
            var status = (int)response.StatusCode;
            var headers = response.Headers.Concat(response.Content.Headers).ToDictionary(h => h.Key, h => h.Value);
            if (status != 304 && (status < 200 || status > 299))
            {
                throw new ApiException($"The HTTP status code of the response was not expected ({status}).", status, text, headers, null);
            }

            // A 304, or a call that asks for no result, gives default(T), so Result carries
            // nothing after a 304.
            var result = readResult && status != 304 ? JsonConvert.DeserializeObject<T>(text) : default;
            return new SwaggerResponse<T>(status, headers, result);
        }
    }
}
