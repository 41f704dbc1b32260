/*
 * Tests the discovery service that lists projects and extractors, against an HTTP listener on the
 * loopback address. CreateService builds the service on a real HttpClientFactory whose operation
 * context has consumer "UIA", and the first test expects that consumer in a request header.
 * LocalServer answers each request through a function the test supplies and records every request,
 * so the tests can assert both on what the service returns and on what it sent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    public class DocumentUnderstandingDiscoveryTests
    {
        [Fact]
        public async Task TheProjectsAreReadFromTheServerWithTheApiKeyAndTheOperationHeaders()
        {
            // Only the projects path answers 200; any other path gets a 404, so a request to a
            // wrong URL makes the test fail.
            using var server = new LocalServer(request => request.Url.AbsolutePath == "/du_/api/framework/projects"
                ? (200, @"{ ""projects"": [ { ""id"": ""p1"", ""name"": ""Invoices"" } ] }")
                : (404, "{}"));

            var projects = await CreateService().GetProjectsAsync(new DUModel { Url = server.Url, ApiKey = "key-1" }, CancellationToken.None);

            // Projects come back as id-to-name pairs, in the order the server lists them.
            Assert.Equal(new[] { new KeyValuePair<string, string>("p1", "Invoices") }, projects.ToArray());
            var headers = server.Requests.Single().Headers;
            // The API key from the model is sent as a bearer token.
            Assert.Equal("Bearer key-1", headers["Authorization"]);
            // This value is the Consumer set in CreateService, carried through the operation
            // context.
            Assert.Equal("UIA", headers["X-UiPath-Internal-ConsumptionSourceType"]);
        }

        [Fact]
        public async Task AnExtractorIsNamedAfterItsDocumentTypeAndOnlyAvailableOnesAreOffered()
        {
            using var server = new LocalServer(request => request.Url.AbsolutePath switch
            {
                "/du_/api/framework/projects/p1/document-types" => (200, @"{ ""documentTypes"": [ { ""id"": ""d1"", ""name"": ""Invoice"" } ] }"),
                "/du_/api/framework/projects/p1/extractors" => (200, @"{ ""extractors"": [
                    { ""id"": ""e1"", ""name"": ""invoices_v1"", ""status"": ""Available"", ""documentTypeId"": ""d1"" },
                    { ""id"": ""e2"", ""name"": ""receipts"", ""status"": ""Training"", ""documentTypeId"": ""d2"" },
                    { ""id"": ""e3"", ""name"": ""receipts"", ""status"": ""Available"", ""documentTypeId"": ""d2"" } ] }"),
                _ => (404, "{}")
            });

            var extractors = await CreateService().GetExtractorsAsync(new DUModel { Url = server.Url, ApiKey = "key-1", ProjectId = "p1" }, CancellationToken.None);

            // Worked case: e1 takes the name of its document type d1, "Invoice", instead of its
            // own name. e2 is dropped because its status is Training. e3 belongs to d2, which the
            // server does not list, so it keeps its own name, "receipts".
            Assert.Equal(new[] { new KeyValuePair<string, string>("e1", "Invoice"), new KeyValuePair<string, string>("e3", "receipts") }, extractors.ToArray());
        }

        [Fact]
        public async Task AFailingServerAnswerIsAnError()
        {
            // Every path gets a 500.
            using var server = new LocalServer(_ => (500, "{}"));

            // A failing status must surface as HttpRequestException rather than as an empty list.
            await Assert.ThrowsAsync<System.Net.Http.HttpRequestException>(
                () => CreateService().GetProjectsAsync(new DUModel { Url = server.Url, ApiKey = "key-1" }, CancellationToken.None));
        }

        private static DocumentUnderstandingDigitizeDiscoveryService CreateService()
        {
            // LogLevel.Off keeps the loggers silent during the tests.
            var loggerFactory = new TaggedLoggerFactory(LogLevel.Off);
            var contextService = new OperationContextService(loggerFactory);
            // The sync strategy carries the consumer and job id that the operation context holds
            // when requests are built.
            contextService.Initialize(new OperationContextStrategyFactory(new DefaultActivitiesUserIdService(), loggerFactory)
                .CreateSyncStrategy(new OperationContextParameters { Consumer = "UIA", JobId = "job-1" }));
            var clientFactory = new HttpClientFactory(null, null, loggerFactory, contextService);

            return new DocumentUnderstandingDigitizeDiscoveryService(clientFactory, null, contextService);
        }

        /// <summary>
        /// A server on this machine that answers every request with what the test hands it, and
        /// keeps the requests it got.
        /// </summary>
        private sealed class LocalServer : System.IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();

            public LocalServer(System.Func<HttpListenerRequest, (int Status, string Body)> answer)
            {
                // Binding to port 0 lets the system pick a free port. The port is read and the
                // socket released, so that HttpListener can take the port instead.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                var port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();

                Url = $"http://localhost:{port}";
                // HttpListener prefixes must end with "/".
                _listener.Prefixes.Add(Url + "/");
                _listener.Start();
                // The accept loop runs on the thread pool for the whole life of the server, one
                // request at a time.
                Task.Run(async () =>
                {
                    while (_listener.IsListening)
                    {
                        HttpListenerContext context;
                        // Once Stop is called, GetContextAsync throws and the loop ends here.
                        try { context = await _listener.GetContextAsync(); }
                        catch (System.Exception) { return; }

                        // The request is recorded before the response is written, so by the time
                        // the client has its answer, the request is already in the list.
                        Requests.Add(context.Request);
                        var (status, body) = answer(context.Request);
                        var bytes = Encoding.UTF8.GetBytes(body);
                        context.Response.StatusCode = status;
                        context.Response.ContentType = "application/json";
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        // Close sends the response and ends the exchange.
                        context.Response.Close();
                    }
                });
            }

            public string Url { get; }

            public List<HttpListenerRequest> Requests { get; } = new List<HttpListenerRequest>();

            /// <summary>
            /// Stopping the listener also ends the accept loop, through the exception caught above.
            /// </summary>
            public void Dispose() => _listener.Stop();
        }
    }
}
