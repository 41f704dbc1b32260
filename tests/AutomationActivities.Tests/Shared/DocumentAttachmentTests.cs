using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using UiPath.Activities.Api.Base;
using UiPath.Activities.Contracts;
using UiPath.Robot.Activities.Api;
using UiPath.Shared.Testing.Orchestrator;
using UiPath.Shared.Testing.Orchestrator.Interfaces;
using Xunit;

namespace AutomationActivities.Tests.Shared
{
    public class DocumentAttachmentTests
    {
        [Fact]
        public async Task ADocumentIsAttachedWhenTheServerNamesNoSupportedVersion()
        {
            var access = new Mock<IAccessProvider>();
            access.Setup(a => a.GetResourceUrl(It.IsAny<string>())).ReturnsAsync("https://server/");
            var executor = new Mock<IExecutorRuntime>();
            executor.Setup(e => e.AccessProvider).Returns(access.Object);
            var workflow = new Mock<IWorkflowRuntime>();
            workflow.Setup(w => w.OrchestratorSettings).Returns(new OrchestratorSettings());
            var http = new Mock<IHttpClientRestApi>();
            // The version request gets an empty success response, so no supported version is
            // named.
            http.Setup(h => h.GetRequestAsync(It.IsAny<string>(), It.IsAny<Func<RestHttpRequestException, bool>>(), It.IsAny<CancellationToken>()))
                .ReturnsAsync(new HttpResponseMessage());
            var service = new SharedOrchestratorService(workflow.Object, executor.Object, Mock.Of<IRunningJobInformation>(), http.Object);
            // A real temp file is attached. It is deleted even when the call throws.
            var file = Path.GetTempFileName();
            try
            {
                await service.AttachDocument(file, null, CancellationToken.None);
            }
            finally
            {
                File.Delete(file);
            }

            // With no version named, ApiVersion stays null and the file is still posted exactly
            // once.
            Assert.Null(service.ApiVersion);
            http.Verify(h => h.PostFileAsync(It.IsAny<string>(), It.IsAny<HttpContent>(), It.IsAny<Func<RestHttpRequestException, bool>>(), It.IsAny<CancellationToken>()), Times.Once);
        }
    }
}
