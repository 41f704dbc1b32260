using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Logger;
using Xunit;

namespace AutomationActivities.Tests.UIAutomationNext
{
    public class DataCollectionUploadClientTests
    {
        /// <summary>
        /// One object serves as both factory and client. Each send dequeues the next status, so a
        /// test must queue exactly one status per expected request, or Dequeue throws.
        /// </summary>
        private class Http : IHttpClient, IHttpClientFactory
        {
            public Queue<HttpStatusCode> Answers { get; } = new Queue<HttpStatusCode>();
            public List<HttpRequestMessage> Sent { get; } = new List<HttpRequestMessage>();

            public IHttpClient Get(HttpClientOptions options) => this;
            public IHttpClient CreateTransient(HttpClientOptions options) => this;

            public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Sent.Add(request);
                return Task.FromResult(new HttpResponseMessage(Answers.Dequeue()));
            }

            public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, int timeout, CancellationToken cancellationToken) => SendAsync(request, cancellationToken);
            public Task<Stream> GetStreamAsync(string requestUri) => throw new NotSupportedException();
            public void Dispose() { }
        }

        private class Request : IDataCollectionUploadRequest
        {
            public string FileName => "data.json";
            public string FileType => "json";
            public string Folder => "runs";
            public Stream Stream { get; } = new MemoryStream(new byte[] { 1, 2, 3 });
        }

        /// <summary>
        /// Records the refresh flag of every upload-address request instead of asking a service.
        /// </summary>
        private class Client : DataCollectionUploadClient
        {
            public List<bool> UrlRefreshes { get; } = new List<bool>();

            public Client(Http http) : base(http, new TaggedLoggerFactory(LogLevel.Off)) => InitializeInternal();

            public Task<DataCollectionUploadStatus> UploadAsync() => UploadRequestAsync(new Request(), CancellationToken.None);

            protected override Task<Uri> GetFileUploadUrlAsync(IDataCollectionUploadRequest request, bool refresh, CancellationToken token)
            {
                UrlRefreshes.Add(refresh);
                return Task.FromResult(new Uri("http://localhost/upload/" + request.FileName));
            }
        }

        [Fact]
        public async Task UploadSendsTheBlobTypeHeaderAndRetriesARefusalWithAFreshAddress()
        {
            var http = new Http();
            // The first answer is a refusal and the second a success. A passing run therefore
            // proves one retry, made with a refreshed address.
            http.Answers.Enqueue(HttpStatusCode.Forbidden);
            http.Answers.Enqueue(HttpStatusCode.Created);
            var client = new Client(http);

            Assert.Equal(DataCollectionUploadStatus.Success, await client.UploadAsync());
            Assert.Equal(new[] { false, true }, client.UrlRefreshes);
            // The retried request carries the header too, not only the first one.
            Assert.All(http.Sent, r => Assert.Equal("BlockBlob", r.Headers.GetValues("x-ms-blob-type").Single()));
        }

        [Fact]
        public async Task ThreeFailedUploadsInARowDisableTheClient()
        {
            var http = new Http();
            // Only three answers are queued for three uploads. A retry on a server error would
            // empty the queue and throw, so each upload must send exactly once.
            for (var i = 0; i < 3; i++)
            {
                http.Answers.Enqueue(HttpStatusCode.InternalServerError);
            }
            var client = new Client(http);

            for (var i = 0; i < 3; i++)
            {
                Assert.Equal(DataCollectionUploadStatus.UnknownError, await client.UploadAsync());
            }

            Assert.False(client.IsEnabled);
            // The queue is now empty, so this call must return Disabled without sending anything.
            Assert.Equal(DataCollectionUploadStatus.Disabled, await client.UploadAsync());
        }
    }
}
