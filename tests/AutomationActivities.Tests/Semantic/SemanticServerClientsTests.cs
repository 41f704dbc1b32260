/*
 * Tests the semantic server clients, each against its own HTTP listener on the loopback address,
 * together with a few helpers that need no server. CreateClientFactory wires a real
 * HttpClientFactory to SignedInUser, which always hands out "token-1", and to ServerAt, which
 * always names the test server's URL, so every request goes to LocalServer with that bearer token.
 * This LocalServer also keeps each request body, so tests can check what was sent. The helper
 * tests cover variable expressions, merging words by area, and the PDF library switch.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Contracts.Wingman;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.Text;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using Xunit;

namespace AutomationActivities.Tests.Semantic
{
    /// <summary>
    /// The clients of the semantic server's extractors and of the act-on-screen service, each
    /// against a server of its own on this machine, through the program's HTTP client factory.
    /// </summary>
    public class SemanticServerClientsTests
    {
        [Fact]
        public async Task TheUniversalExtractorReadsTheFieldsTheServerPreparesFromTheImage()
        {
            // The second field has an empty name; the assertions below expect it to be dropped.
            using var server = new LocalServer(request => request.Url.AbsolutePath == "/universalExtractor/prepare"
                ? (200, @"{ ""fields"": { ""Total"": { ""value"": ""12.50"" }, """": { ""value"": ""x"" } } }")
                : (404, "{}"));
            var service = new UniversalExtractorService(CreateClientFactory(server.Url), CreateIndicatedDataService());

            var schema = await service.GetSchemaAsync(new UniversalExtractorRequest
            {
                Type = UniversalExtractorType.Screen,
                IndicatedData = new IndicatedData { ImageBase64 = "aW1hZ2U=", ImageSize = new Size(100, 50) }
            }, CancellationToken.None);

            // Of the two fields sent, only Total becomes an element; the empty-named one does not.
            var element = Assert.Single(schema.PlainElements);
            Assert.Equal(("Total", "12.50"), (element.Key, element.Value));
            var data = Assert.IsType<UniversalExtractorDetectionData>(schema.DetectionData);
            // The image size sent in the request is reported back as the only received page size.
            Assert.Equal(new[] { new Size(100, 50) }, data.ReceivedPageSizes);
            var request = server.Requests.Single();
            // The extractor type travels as its enum name in a header.
            Assert.Equal("Screen", request.Headers["X-UIPATH-SEMANTIC-UE-TYPE"]);
            Assert.Equal("Bearer token-1", request.Headers["Authorization"]);
            // The image goes in the request body.
            Assert.Contains("aW1hZ2U=", server.Bodies.Single());
        }

        [Fact]
        public async Task PlainTextIsKeptForTheUniversalExtractorWithNoCallToTheServer()
        {
            // Any request would get a 500, so the test fails if the service calls the server at
            // all.
            using var server = new LocalServer(_ => (500, "{}"));
            var service = new UniversalExtractorService(CreateClientFactory(server.Url), CreateIndicatedDataService());

            var schema = await service.GetSchemaAsync(new UniversalExtractorRequest
            {
                Type = UniversalExtractorType.Text,
                IndicatedData = new IndicatedData { Text = "Invoice 7, due May 1" }
            }, CancellationToken.None);

            var data = Assert.IsType<UniversalExtractorDetectionData>(schema.DetectionData);
            Assert.True(data.IsPrepareFromText);
            // The text is kept exactly as given, as the prepare response.
            Assert.Equal("Invoice 7, due May 1", data.PrepareResponse);
            Assert.Empty(server.Requests);
        }

        [Fact]
        public async Task TheKeysTheServerReadsAreTheKeyValueSchema()
        {
            using var server = new LocalServer(request => request.Url.AbsolutePath == "/processKeyValue"
                ? (200, @"{ ""fields"": { ""Name"": { ""value"": ""Ann"" }, ""City"": { ""value"": ""Oslo"" } } }")
                : (404, "{}"));
            var service = new AmazonTextractService(CreateClientFactory(server.Url), CreateIndicatedDataService(), new TaggedLoggerFactory(LogLevel.Off));

            // The Technology and PlainElements are checked below.
            var schema = await service.GetSchemaAsync(new AmazonTextractRequest { ImageBase64 = "aW1hZ2U=", ImageSize = new Size(10, 10) }, CancellationToken.None);

            Assert.Equal(DetectionType.KeyValue, schema.Technology);
            // The elements keep the order of the fields in the server's JSON.
            Assert.Equal(new[] { ("Name", "Ann"), ("City", "Oslo") }, schema.PlainElements.Select(e => (e.Key, e.Value)).ToArray());
        }

        [Fact]
        public async Task TheNextStepOfAPromptIsReadFromTheActOnScreenService()
        {
            using var server = new LocalServer(request => request.Url.AbsolutePath == "/act"
                ? (200, @"{ ""step_description"": ""Fill the name"", ""is_final"": true,
                    ""actions"": [ { ""method_type"": ""type_into"", ""element_id"": ""4"", ""default_value"": ""'Ann'"" } ] }")
                : (404, "{}"));
            var service = new PromptToActivitiesGeneratorService(null, CreateClientFactory(server.Url), new TaggedLoggerFactory(LogLevel.Off));

            var result = await service.GenerateWithCustomServiceAsync(
                new PromptToActivitiesRequest { Prompt = "Type Ann in the name", Url = "https://forms.test" }, server.Url + "/act", CancellationToken.None);

            Assert.False(result.IsError);
            Assert.Equal("Fill the name", result.StepDescription);
            Assert.True(result.IsFinal);
            var action = Assert.Single(result.StepActions);
            // "4" is read as the integer 4, and the quotes around 'Ann' are stripped.
            Assert.Equal((4, "Ann"), (action.ElementId, action.DefaultValue));
            // The prompt is sent in the request body.
            Assert.Contains("Type Ann in the name", server.Bodies.Single());
        }

        [Fact]
        public void TheTextAroundALoneStringVariableIsKeptInItsExpression()
        {
            var variables = new[] { ("name", typeof(string)) };

            // Text around a lone string variable turns the expression into string.Format: "Hello
            // $name!" becomes a "{0}" placeholder with name passed as the argument. A bare $name
            // becomes just the variable.
            Assert.Equal("string.Format(\"Hello {0}!\", name)", PromptToActivitiesParser.ParseVariableExpression("Hello $name!", variables));
            Assert.Equal("name", PromptToActivitiesParser.ParseVariableExpression("$name", variables));
        }

        [Fact]
        public async Task AFailingActOnScreenAnswerIsAnErrorResult()
        {
            // The 503 comes with a plain-text body.
            using var server = new LocalServer(_ => (503, "busy"));
            var service = new PromptToActivitiesGeneratorService(null, CreateClientFactory(server.Url), new TaggedLoggerFactory(LogLevel.Off));

            var result = await service.GenerateWithCustomServiceAsync(new PromptToActivitiesRequest { Prompt = "Go" }, server.Url + "/act", CancellationToken.None);

            Assert.True(result.IsError);
            // The body of the failing answer becomes the error message, and no exception is
            // thrown.
            Assert.Equal("busy", result.ErrorMessage);
        }

        [Fact]
        public void TheWordsOfAnAreaAreMergedLineByLineLeftToRight()
        {
            // The area 0,0,200,50 wholly contains Total, amount and due. The 400 x 60 word and
            // "outside" at x 300 stick out of it. The expected result reads Total (y 10) and
            // amount (y 11) as one line, ordered by x, then due (y 30), even though the input
            // order is different.
            var words = new IWordInfo[]
            {
                new WordInfo("Total amount due", new Rectangle(0, 0, 400, 60)),
                new WordInfo("due", new Rectangle(150, 30, 30, 10)),
                new WordInfo("Total", new Rectangle(10, 10, 40, 10)),
                new WordInfo("amount", new Rectangle(60, 11, 50, 10)),
                new WordInfo("outside", new Rectangle(300, 10, 50, 10))
            };

            Assert.Equal("Total amount due", words.GetMergedWordByArea(new Rectangle(0, 0, 200, 50)));
        }

        [Fact]
        public void ThePdfServiceStaysOffWhileThePdfLibraryHasNoValidLicence()
        {
            // In this test environment the PDF library is expected to report that it is disabled.
            Assert.False(PdfServiceLibrary.IsEnabled);
        }

        /// <summary>
        /// Only the configuration service is real; every other dependency is passed as null.
        /// </summary>
        private static IndicatedDataService CreateIndicatedDataService() =>
            new IndicatedDataService(null, null, null, null, null, new ActivitiesConfigService(), null, null, null, null);

        private static HttpClientFactory CreateClientFactory(string serverUrl)
        {
            var loggerFactory = new TaggedLoggerFactory(LogLevel.Off);
            var contextService = new OperationContextService(loggerFactory);
            contextService.Initialize(new OperationContextStrategyFactory(new DefaultActivitiesUserIdService(), loggerFactory)
                .CreateSyncStrategy(new OperationContextParameters { Consumer = "UIA", JobId = "job-1" }));

            // SignedInUser supplies the bearer token and ServerAt the base URL.
            return new HttpClientFactory(new SignedInUser(), new ServerAt(serverUrl), loggerFactory, contextService);
        }

        private sealed class SignedInUser : IUserIdentityProvider
        {
            /// <summary>
            /// The same token comes back every time, even when forceRefresh is true.
            /// </summary>
            public Task<string> GetAccessTokenAsync(CancellationToken token, bool forceRefresh) => Task.FromResult("token-1");

            public Task<UserInfo> GetUserInfoAsync(CancellationToken token = default, bool forceRefresh = false) => Task.FromResult<UserInfo>(null);
        }

        private sealed class ServerAt : ISemanticServerLocatorService, IServerLocatorService
        {
            private readonly string _url;

            public ServerAt(string url) => _url = url;

            /// <summary>
            /// Always the URL of the test server.
            /// </summary>
            public Task<string> GetServerURLAsync() => Task.FromResult(_url);

            public void EnableIntegratedMode()
            {
            }
        }

        /// <summary>
        /// A server on this machine that answers every request with what the test hands it, and
        /// keeps the requests it got with their bodies.
        /// </summary>
        private sealed class LocalServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();

            public LocalServer(Func<HttpListenerRequest, (int Status, string Body)> answer)
            {
                // Binding to port 0 lets the system pick a free port, which is read and then
                // released for HttpListener.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                var port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();

                Url = $"http://localhost:{port}";
                _listener.Prefixes.Add(Url + "/");
                _listener.Start();
                Task.Run(async () =>
                {
                    // The accept loop runs on the thread pool; it ends when Stop makes
                    // GetContextAsync throw.
                    while (_listener.IsListening)
                    {
                        HttpListenerContext context;
                        try { context = await _listener.GetContextAsync(); }
                        catch (Exception) { return; }

                        // The body is read before the handler runs and before the response is
                        // sent, so it is in Bodies by the time the client has its answer.
                        using (var reader = new StreamReader(context.Request.InputStream))
                        {
                            Bodies.Add(reader.ReadToEnd());
                        }

                        Requests.Add(context.Request);
                        var (status, body) = answer(context.Request);
                        var bytes = Encoding.UTF8.GetBytes(body);
                        context.Response.StatusCode = status;
                        // No content type is set; the clients are checked on status and body
                        // alone.
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                });
            }

            public string Url { get; }

            public List<HttpListenerRequest> Requests { get; } = new List<HttpListenerRequest>();

            public List<string> Bodies { get; } = new List<string>();

            /// <summary>
            /// Stopping the listener also ends the accept loop, through the exception caught above.
            /// </summary>
            public void Dispose() => _listener.Stop();
        }
    }
}
