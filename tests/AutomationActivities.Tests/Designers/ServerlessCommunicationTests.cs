using System;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.Communication;
using UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.Messages;
using UiPath.UIAutomationNext.Logger;
using Xunit;

namespace AutomationActivities.Tests.Designers
{
    public class ServerlessCommunicationTests
    {
        public class FindRequest : IBaseMessage
        {
            public string Selector { get; set; }
        }

        public class FindResponse : IBaseMessage
        {
            public int Count { get; set; }
        }

        [Fact]
        public async Task ARequestIsAnsweredInProcessAndAFailedAnswerFailsItWithItsType()
        {
            // The in-process transport hands every message back to the same side, which answers it.
            var communication = new ServerlessCommunication(new InProcessTransport(), new BaseLogger());
            // A handler that throws must not keep the next handler from replying.
            communication.MessageReceived += (_, _) => throw new InvalidOperationException("a broken handler");
            communication.MessageReceived += (_, payload) =>
            {
                var request = (FindRequest)payload.Data;
                if (request.Selector == "<html />")
                {
                    // Count is 8, the length of "<html />".
                    payload.Reply(new FindResponse { Count = request.Selector.Length });
                }
                else
                {
                    // The exception's type travels with the reply. SendAsync rethrows it as a
                    // TimeoutException, keeping its message.
                    payload.Reply(new ExceptionResponse(new TimeoutException("no page")));
                }
            };

            var response = await communication.SendAsync<FindResponse, FindRequest>(new FindRequest { Selector = "<html />" });
            Assert.Equal(8, response.Count);

            // The message is checked with Contains, so added text around it still passes.
            var error = await Assert.ThrowsAsync<TimeoutException>(() =>
                communication.SendAsync<FindResponse, FindRequest>(new FindRequest { Selector = "<wnd />" }));
            Assert.Contains("no page", error.Message);
        }
    }
}
