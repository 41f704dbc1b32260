using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using Xunit;

namespace AutomationActivities.Tests.Design
{
    /// <summary>
    /// The designer's data collection and its upload client, against a server of its own on this
    /// machine.
    /// </summary>
    public class DesignTimeDataCollectionUploadTests
    {
        [Fact]
        public async Task ACollectedScreenshotIsUploadedWhenTheCollectionEnds()
        {
            // Each request is recorded as method, raw path, x-ms-blob-type header and body.
            var requests = new List<(string Method, string Path, string BlobType, string Body)>();
            using var listener = StartServer(out var url, requests);
            var loggerFactory = new TaggedLoggerFactory(LogLevel.Off);
            var settings = new Mock<IProjectSettingsService>();
            // The service is given screenshot capture enabled and a logged-in user.
            settings.Setup(s => s.IsScreenshotCaptureEnabled()).Returns(true);
            var access = new Mock<IAccessProviderService>();
            access.Setup(a => a.IsLoggedInAsync()).ReturnsAsync(true);
            var uploadService = new DesignTimeDataCollectionUploadService(new ServerAt(url), CreateClientFactory(url), Mock.Of<IFileSystemService>(),
                access.Object, settings.Object, Mock.Of<IEnvironmentService>(), loggerFactory);
            var node = Mock.Of<IUiNodeX>();
            var screenshots = new Mock<INodeScreenshotService>();
            // The screenshot is the base64 of the bytes "png", so the server should receive "png"
            // as the body.
            screenshots.Setup(s => s.GetScreenshotBase64Async(node)).ReturnsAsync(Convert.ToBase64String(Encoding.UTF8.GetBytes("png")));
            var telemetry = new Mock<IUIATelemetryService>();
            telemetry.Setup(t => t.IsEnabled).Returns(true);

            // The upload is checked only after the using block ends, once the collection is
            // disposed.
            using (var collection = new DesignTimeDataCollectionService(uploadService, screenshots.Object, telemetry.Object, loggerFactory))
            {
                Assert.True(await collection.CollectScreenshotAsync(node, "button.png", CancellationToken.None));
                // No screenshot is set up for this node, so the mock returns null and collecting
                // fails.
                Assert.False(await collection.CollectScreenshotAsync(Mock.Of<IUiNodeX>(), "none.png", CancellationToken.None));
            }

            // Exactly one request: the failed screenshot sends nothing. The file goes under the
            // DesignTime folder as a block blob.
            Assert.Equal(("PUT", "/DesignTime/button.png", "BlockBlob", "png"), Assert.Single(requests));
            // One telemetry event for the whole collection, under this name.
            telemetry.Verify(t => t.TrackEvent(It.IsAny<DataCollectionTelemetryStats>(), "DesignTimeDataCollection"), Times.Once);
        }

        [Fact]
        public async Task AFileIsPutUnderItsFolderAndNameOnTheLocatedServer()
        {
            var requests = new List<(string Method, string Path, string BlobType, string Body)>();
            using var listener = StartServer(out var url, requests);
            var client = new DesignTimeDataCollectionUploadClient(new ServerAt(url), CreateClientFactory(url), new TaggedLoggerFactory(LogLevel.Off));

            var status = await client.UploadAsync(new DataCollectionUploadRequest
            {
                FileName = "target 1.json",
                Folder = "DesignTime",
                FileType = DataCollectionFileTypes.File,
                Stream = new MemoryStream(Encoding.UTF8.GetBytes("{\"a\":1}"))
            }, CancellationToken.None);

            Assert.Equal(DataCollectionUploadStatus.Success, status);
            var request = Assert.Single(requests);
            // The space in the file name arrives percent-encoded in the raw path.
            Assert.Equal(("PUT", "/DesignTime/target%201.json", "BlockBlob", "{\"a\":1}"), request);
        }

        [Fact]
        public async Task WithNoServerLocatedTheClientDisablesItselfAndUploadsNothing()
        {
            // A null server URL means no server is located. The first upload fails to get a URL
            // and turns the client off; later uploads report Disabled.
            var client = new DesignTimeDataCollectionUploadClient(new ServerAt(null), CreateClientFactory(null), new TaggedLoggerFactory(LogLevel.Off));
            var request = new DataCollectionUploadRequest { FileName = "a.png", FileType = DataCollectionFileTypes.Image, Stream = new MemoryStream() };

            Assert.Equal(DataCollectionUploadStatus.FailedToRetrieveUploadUrl, await client.UploadAsync(request, CancellationToken.None));
            Assert.False(client.IsEnabled);
            Assert.Equal(DataCollectionUploadStatus.Disabled, await client.UploadAsync(request, CancellationToken.None));
        }

        private static HttpClientFactory CreateClientFactory(string serverUrl) =>
            new HttpClientFactory(null, new ServerAt(serverUrl), new TaggedLoggerFactory(LogLevel.Off), null);

        private static HttpListener StartServer(out string url, List<(string, string, string, string)> requests)
        {
            // Port 0 lets the system pick a free loopback port. The TCP listener is stopped at
            // once so HttpListener can bind that port.
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            var port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();

            url = $"http://localhost:{port}";
            var listener = new HttpListener();
            // HttpListener prefixes must end with a slash.
            listener.Prefixes.Add(url + "/");
            listener.Start();
            // Serves requests in the background while listening. GetContextAsync throws once the
            // listener is disposed, which ends the loop.
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) { return; }

                    using (var reader = new StreamReader(context.Request.InputStream))
                    {
                        // The body is read before the response is closed.
                        requests.Add((context.Request.HttpMethod, context.Request.RawUrl, context.Request.Headers["x-ms-blob-type"], reader.ReadToEnd()));
                    }
                    // Every request is answered with 201 Created.
                    context.Response.StatusCode = 201;
                    context.Response.Close();
                }
            });
            return listener;
        }

        /// <summary>
        /// Returns a fixed URL, where null means no server is found.
        /// </summary>
        private sealed class ServerAt : ISemanticServerLocatorService
        {
            private readonly string _url;

            public ServerAt(string url) => _url = url;

            public Task<string> GetServerURLAsync() => Task.FromResult(_url);

            public void EnableIntegratedMode()
            {
            }
        }
    }
}
