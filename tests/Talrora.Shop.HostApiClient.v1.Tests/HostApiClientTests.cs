/*
 * Tests AddHostApi's registration of the host API client interfaces and the clients' HTTP
 * handling. The Handler keeps the last request and its body and answers from a function given by
 * the test, so no request goes over the network. The tests cover the base address, a bad address,
 * the If-None-Match header on GET, a JSON body on POST, and how error and 304 statuses are
 * reported.
 */
using System.Net;
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;

namespace Talrora.Shop.HostApiClient.v1.Tests;

public class HostApiClientTests
{
    /// <summary>
    /// Keeps only the last request; its body is read inside SendAsync so the test can check it
    /// after the call has returned.
    /// </summary>
    private sealed class Handler(Func<HttpRequestMessage, HttpResponseMessage> respond) : HttpMessageHandler
    {
        public HttpRequestMessage Request;
        public string Body;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Request = request;
            Body = request.Content == null ? null : await request.Content.ReadAsStringAsync(cancellationToken);
            return respond(request);
        }
    }

    /// <summary>
    /// Replies with the given status and a JSON-typed body, empty unless one is given.
    /// </summary>
    private static HttpResponseMessage Reply(HttpStatusCode status, string body = "") => new(status) { Content = new StringContent(body, Encoding.UTF8, "application/json") };

    /// <summary>
    /// The client interfaces that were registered, picked out by names that end in Client.
    /// </summary>
    private static Type[] Registered(IServiceCollection services) =>
        services.Where(d => d.ServiceType.Name.EndsWith("Client") && d.ServiceType.IsInterface).Select(d => d.ServiceType).ToArray();

    [Fact]
    public async Task AddHostApi_resolves_every_client_against_the_base_address()
    {
        var handler = new Handler(_ => Reply(HttpStatusCode.OK, "[]"));
        var services = new ServiceCollection();
        services.AddHostApi("http://127.0.0.1:5000/");
        // Makes the test handler the primary handler of every named HttpClient, so the real
        // clients send to it.
        services.ConfigureAll<HttpClientFactoryOptions>(o => o.HttpMessageHandlerBuilderActions.Add(b => b.PrimaryHandler = handler));
        var provider = services.BuildServiceProvider();

        Assert.Equal(15, Registered(services).Length);
        Assert.All(Registered(services), t => Assert.IsAssignableFrom(t, provider.GetRequiredService(t)));
        await provider.GetRequiredService<IShiftProductsClient>().GetProductsFromCurrentStockshiftAsync("");
        // The path is resolved under the base address given to AddHostApi, whose trailing slash
        // keeps the base.
        Assert.Equal("http://127.0.0.1:5000/api/v1/ShiftProducts/ProductsFromCurrentStockshift", handler.Request.RequestUri.ToString());
    }

    // On Unix "/api" parses as the absolute file:///api, so the relative case is one without a leading slash.
    [Theory]
    [InlineData("api/v1", typeof(UriFormatException))]
    [InlineData(null, typeof(ArgumentNullException))]
    public void AddHostApi_accepts_a_bad_address_and_fails_when_a_client_is_resolved(string address, Type exception)
    {
        var services = new ServiceCollection();
        // Registration itself does not check the address; each client fails when it is resolved:
        // "api/v1" is not absolute and gives UriFormatException, null gives ArgumentNullException.
        services.AddHostApi(address);
        var provider = services.BuildServiceProvider();

        Assert.All(Registered(services), t => Assert.Throws(exception, () => provider.GetRequiredService(t)));
    }

    [Fact]
    public async Task Get_sends_If_None_Match_only_when_given_and_reads_the_result()
    {
        var handler = new Handler(_ => Reply(HttpStatusCode.OK, "[{\"id\":\"5d1a2b3c-7e8f-4a9b-8c0d-2e3f4a5b6c01\",\"name\":\"Tafel 1\",\"enabled\":true}]"));
        var client = new DomainDataClient(new HttpClient(handler) { BaseAddress = new Uri("http://127.0.0.1:5000/") });

        // An empty etag sends no If-None-Match header.
        var response = await client.GetTablesAsync("");
        Assert.Equal(HttpMethod.Get, handler.Request.Method);
        Assert.Equal("/api/v1/DomainData/Tables", handler.Request.RequestUri.AbsolutePath);
        Assert.False(handler.Request.Headers.Contains("If-None-Match"));
        var table = Assert.Single(response.Result);
        // The camel-case JSON fields fill the table's properties, and the response carries the
        // status as a number.
        Assert.Equal((200, "Tafel 1", true, Guid.Parse("5d1a2b3c-7e8f-4a9b-8c0d-2e3f4a5b6c01")), (response.StatusCode, table.Name, table.Enabled, table.Id));

        await client.GetTablesAsync("\"etag1\"");
        // A given etag is sent as the only If-None-Match value, quotes included.
        Assert.Equal("\"etag1\"", Assert.Single(handler.Request.Headers.GetValues("If-None-Match")));
    }

    [Fact]
    public async Task Post_sends_the_body_as_json_and_returns_the_status()
    {
        var handler = new Handler(_ => Reply(HttpStatusCode.Accepted));
        var client = new DustBagsClient(new HttpClient(handler) { BaseAddress = new Uri("http://127.0.0.1:5000/") });

        var response = await client.TakeAllDustBagsAsync(new ObjectTransactionEnvelope());

        Assert.Equal(HttpMethod.Post, handler.Request.Method);
        Assert.Equal("/api/v1/DustBags/TakeAllDustBags", handler.Request.RequestUri.AbsolutePath);
        Assert.Equal("application/json", handler.Request.Content.Headers.ContentType.MediaType);
        // An empty envelope is sent as the JSON object {}.
        Assert.Equal("{}", handler.Body);
        Assert.Equal(202, response.StatusCode);
    }

    [Fact]
    public async Task An_error_status_throws_ApiException_and_304_does_not()
    {
        var status = HttpStatusCode.InternalServerError;
        var client = new DomainDataClient(new HttpClient(new Handler(_ => Reply(status, "boom"))) { BaseAddress = new Uri("http://127.0.0.1:5000/") });

        var exception = await Assert.ThrowsAsync<ApiException>(() => client.GetTablesAsync(""));
        // The exception carries the status code and the response body text.
        Assert.Equal((500, "boom"), (exception.StatusCode, exception.Response));

        status = HttpStatusCode.NotModified;
        var response = await client.GetTablesAsync("\"etag1\"");
        // 304 is not treated as an error: the response has status 304 and a null result.
        Assert.Equal((304, null), (response.StatusCode, response.Result));
    }
}
