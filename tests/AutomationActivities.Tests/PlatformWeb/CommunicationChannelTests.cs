using System.Text.Json;
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;
using Xunit;

namespace AutomationActivities.Tests.PlatformWeb
{
    public class CommunicationChannelTests
    {
        [Fact]
        public async Task AnEventOfThePageReachesItsHandlerAndARequestGetsTheReplyWithItsId()
        {
            var page = new PageChannel();
            string sent = null;
            page.Port.OnSendRaw += json =>
            {
                sent = json;
                return default;
            };
            var channel = page.Channel;
            SimulatedAreaHoverEvent hovered = null;
            channel.RegisterHandler<SimulatedAreaHoverEvent>((_, payload, _) =>
            {
                hovered = payload;
                return Task.CompletedTask;
            });

            // A message with requestId -1 comes from the page unasked. Its messageType alone picks
            // the handler registered for that payload type.
            page.Receive("{\"requestId\":-1,\"messageType\":\"simulatedAreaHover.event\",\"payload\":{\"hover\":true}}");
            var request = channel.SendAsync<SimulatedAreaHoverEvent, SimulatedAreaHoverEvent>(new SimulatedAreaHoverEvent());
            // The test relies on SendAsync having written its message to the port before it
            // returns, so the id it chose can be read back from what was sent.
            using var message = JsonDocument.Parse(sent);
            var requestId = message.RootElement.GetProperty("requestId").GetInt32();
            // The reply has no messageType. Only the requestId ties it to the pending request,
            // which is awaited only after the reply has arrived.
            page.Receive($"{{\"requestId\":{requestId},\"payload\":{{\"hover\":true}}}}");

            Assert.True(hovered?.Hover);
            Assert.Equal("simulatedAreaHover.event", message.RootElement.GetProperty("messageType").GetString());
            Assert.True((await request).Hover);
        }

        [Fact]
        public void APinnedAnchoringOfThePageReachesItsHandlerByName()
        {
            var page = new PageChannel();
            OffsetPointPinAnchoringEvent pinned = null;
            page.Channel.RegisterHandler<OffsetPointPinAnchoringEvent>((_, payload, _) =>
            {
                pinned = payload;
                return Task.CompletedTask;
            });

            page.Receive("{\"requestId\":-1,\"messageType\":\"offsetPointPinAnchoring.event\",\"payload\":{\"anchoring\":\"TopRight\"}}");

            Assert.Equal(PointAnchoring.TopRight, pinned?.Anchoring);
        }
    }
}
