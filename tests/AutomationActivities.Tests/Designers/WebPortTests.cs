using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.JSInterop;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;
using UiPath.UIAutomationNext.Logger;
using Xunit;

namespace AutomationActivities.Tests.Designers
{
    public class WebPortTests
    {
        /// <summary>
        /// The page's port object: keeps what the designer sends it.
        /// </summary>
        private class PagePort : IJSObjectReference
        {
            public List<string> Sent { get; } = new List<string>();

            public ValueTask<TValue> InvokeAsync<TValue>(string identifier, object[] args)
            {
                if (identifier == "sendMessage")
                {
                    // The first argument is the message already serialized as a JSON string.
                    Sent.Add((string)args[0]);
                }

                return new ValueTask<TValue>(default(TValue));
            }

            public ValueTask DisposeAsync() => default;
        }

        [Fact]
        public async Task ARequestGoesOutNamedAndNumberedAndItsReplyIsRead()
        {
            var page = new PagePort();
            var port = new Port(page, new BaseLogger());

            // The message is sent before any reply arrives. A new port numbers its first request
            // 1, and properties go out in camel case.
            var reply = port.SendAsync<OffsetPointHoverEvent, int>(new OffsetPointHoverEvent { Hover = true });

            var sent = Assert.Single(page.Sent);
            Assert.Contains("\"messageType\":\"offsetPointHover.event\"", sent);
            Assert.Contains("\"requestId\":1", sent);
            Assert.Contains("\"hover\":true", sent);
            // The reply stays pending until a message with the same requestId arrives.
            Assert.False(reply.IsCompleted);

            // The payload 42 is read as the reply type, int.
            port.OnMessage("{\"requestId\":1,\"payload\":42}");
            Assert.Equal(42, await reply);
        }

        [Fact]
        public async Task AnErrorReplyFailsTheRequestAndOtherMessagesAreRaised()
        {
            var port = new Port(new PagePort(), new BaseLogger());
            UIAMessage received = null;
            port.MessageReceived += (_, message) => received = message;

            var reply = port.SendAsync<OffsetPointHoverEvent, int>(new OffsetPointHoverEvent());
            // RequestId 7 matches no pending request, so this message is raised as MessageReceived
            // and leaves request 1 pending.
            port.OnMessage("{\"requestId\":7,\"messageType\":\"targetDelete.event\"}");
            // The error's reason becomes the message of a plain Exception.
            port.OnMessage("{\"requestId\":1,\"error\":{\"reason\":\"no target\"}}");

            Assert.Equal("targetDelete.event", received?.MessageType);
            var error = await Assert.ThrowsAsync<Exception>(() => reply);
            Assert.Equal("no target", error.Message);
        }

        [Fact]
        public async Task ClosingThePortFailsTheRequestsStillWaiting()
        {
            var port = new Port(new PagePort(), new BaseLogger());
            // Without a reply type the request still waits for an answer.
            var reply = port.SendAsync<OffsetPointHoverEvent>(new OffsetPointHoverEvent());

            // Closing fails every request still waiting with "Connection closed.". Any later send
            // throws ObjectDisposedException.
            await port.DisposeAsync();

            var error = await Assert.ThrowsAsync<Exception>(() => reply);
            Assert.Equal("Connection closed.", error.Message);
            await Assert.ThrowsAsync<ObjectDisposedException>(() => port.SendAsync<OffsetPointHoverEvent>(new OffsetPointHoverEvent()));
        }
    }
}
