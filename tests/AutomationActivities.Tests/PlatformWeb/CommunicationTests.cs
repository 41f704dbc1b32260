using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ScriptHelpers;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.Messages;
using Xunit;

namespace AutomationActivities.Tests.PlatformWeb
{
    public class CommunicationTests
    {
        private sealed class Transport : ITransport
        {
            public List<JObject> Sent { get; } = new List<JObject>();
            public bool Valid => true;
            public event EventHandler<string> OnMessage;
            public void Send(string message) => Sent.Add(JObject.Parse(message));
            public void Receive(string message) => OnMessage?.Invoke(this, message);
        }

        [Fact]
        public void AMessageFromThePanelReachesTheHandlerAsItsTypeAndIsRepliedToById()
        {
            var transport = new Transport();
            var communication = new Communication(transport, RequestTypeProvider.Instance, null);
            DownloadImage received = null;
            communication.MessageReceived += (_, payload) =>
            {
                received = payload.Data as DownloadImage;
                payload.Reply(new OpenJobInOrchestrator());
            };

            transport.Receive("{\"type\":\"DownloadImage\",\"id\":7,\"data\":{\"analysisResultId\":\"r1\",\"activeImageId\":\"img\"}}");

            Assert.Equal("img", received?.ImageId);
            Assert.Equal("r1", received.AnalysisResultId);
            var reply = Assert.Single(transport.Sent);
            Assert.Equal("OpenOrchestrator", (string)reply["type"]);
            Assert.Equal(7, (int)reply["rid"]);
        }

        [Fact]
        public async Task ARequestCompletesWithTheReplyToItsIdOrFailsWithTheRepliedException()
        {
            var transport = new Transport();
            var communication = new Communication(transport, RequestTypeProvider.Instance, null);

            var answered = communication.SendAsync<OpenVideoRecording, OpenJobInOrchestrator>(new OpenJobInOrchestrator());
            var failed = communication.SendAsync<OpenVideoRecording, OpenJobInOrchestrator>(new OpenJobInOrchestrator());
            var firstId = (int)transport.Sent[0]["id"];
            var secondId = (int)transport.Sent[1]["id"];
            transport.Receive($"{{\"type\":\"OpenRecording\",\"rid\":{firstId},\"data\":{{}}}}");
            transport.Receive($"{{\"rid\":{secondId},\"exceptionType\":\"System.InvalidOperationException\",\"exceptionMessage\":\"no job\"}}");

            Assert.IsType<OpenVideoRecording>(await answered);
            var ex = await Assert.ThrowsAsync<InvalidOperationException>(() => failed);
            Assert.Equal("no job", ex.Message);
        }

        [Fact]
        public async Task ScriptsThatAreNotEmbeddedAreReadAsNone()
        {
            var provider = new EmbeddedResourcesScriptsProvider(null);

            Assert.Empty(await provider.GetScriptsAsync());
            Assert.Equal(string.Empty, provider.GetWebViewHostScript());
        }
    }
}
