using System.Text.Json;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;
using UiPath.UIAutomationNext.WebUI.Port;
using Xunit;

namespace AutomationActivities.Tests.PlatformWeb
{
    public class CommunicationChannelTests
    {
        /// <summary>
        /// The page sends its messages as JSON text, stringified once more on the way.
        /// </summary>
        private static void ReceiveFromPage(InProcessPort port, string json) => port.Receive(JsonConvert.SerializeObject(json));

        [Fact]
        public async Task AnEventOfThePageReachesItsHandlerAndARequestGetsTheReplyWithItsId()
        {
            var port = new InProcessPort(null);
            string sent = null;
            port.OnSendRaw += json =>
            {
                sent = json;
                return default;
            };
            var channel = new CommunicationChannel(null, null);
            CommunicationChannel.ConnectToPort(channel, port, null);
            SimulatedAreaHoverEvent hovered = null;
            channel.RegisterHandler<SimulatedAreaHoverEvent>((_, payload, _) =>
            {
                hovered = payload;
                return Task.CompletedTask;
            });

            ReceiveFromPage(port, "{\"requestId\":-1,\"messageType\":\"simulatedAreaHover.event\",\"payload\":{\"hover\":true}}");
            var request = channel.SendAsync<SimulatedAreaHoverEvent, SimulatedAreaHoverEvent>(new SimulatedAreaHoverEvent());
            using var message = JsonDocument.Parse(sent);
            var requestId = message.RootElement.GetProperty("requestId").GetInt32();
            ReceiveFromPage(port, $"{{\"requestId\":{requestId},\"payload\":{{\"hover\":true}}}}");

            Assert.True(hovered?.Hover);
            Assert.Equal("simulatedAreaHover.event", message.RootElement.GetProperty("messageType").GetString());
            Assert.True((await request).Hover);
        }
    }
}
