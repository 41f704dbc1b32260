using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;
using UiPath.UIAutomationNext.Shared.RecoveryPanel;
using Xunit;

namespace AutomationActivities.Tests.RecoveryPanel
{
    public class WebViewCommunicationTests
    {
        [RequestType("LookUp")]
        internal class LookUp : IBaseMessage
        {
            [JsonProperty("name")]
            public string Name { get; set; }
        }

        [RequestType("Found")]
        internal class Found : IBaseMessage
        {
            [JsonProperty("count")]
            public int Count { get; set; }
        }

        [Fact]
        public async Task WebViewMessagesArriveTypedByNameAndRequestsAreAnsweredOrFailedByTheirId()
        {
            // Registers the request types of this test assembly, so the incoming "LookUp" is read
            // as a LookUp object and the reply is sent with the "Found" name.
            RequestTypeProvider.Instance.FillCache(typeof(WebViewCommunicationTests).Assembly);
            var sent = new List<string>();
            var transport = new WebViewTransport(message =>
            {
                sent.Add(message);
                // Each outgoing message is recorded in order, so sent[1] and sent[2] are the two
                // later requests.
                return Task.FromResult<string>(null);
            });
            var communication = new Communication(transport, RequestTypeProvider.Instance, null);
            communication.MessageReceived += (_, payload) => payload.Reply(new Found { Count = ((LookUp)payload.Data).Name.Length });

            // The handler's reply echoes the request id 4 as "rid" and carries no id of its own.
            await transport.HandleMessage("{\"type\":\"LookUp\",\"id\":4,\"data\":{\"name\":\"grid\"}}");
            Assert.Equal("{\"type\":\"Found\",\"data\":{\"count\":4},\"rid\":4}", Assert.Single(sent));

            var answer = communication.SendAsync<Found, LookUp>(new LookUp { Name = "x" });
            // The id of an outgoing request is known only from the sent JSON, and the answer must
            // name it as "rid" to complete that request.
            var id = (int)JsonConvert.DeserializeObject<dynamic>(sent[1]).id;
            await transport.HandleMessage($"{{\"type\":\"Found\",\"rid\":{id},\"data\":{{\"count\":9}}}}");
            Assert.Equal(9, (await answer).Count);

            var failed = communication.SendAsync<Found, LookUp>(new LookUp { Name = "y" });
            id = (int)JsonConvert.DeserializeObject<dynamic>(sent[2]).id;
            // A type that names an exception fails the waiting request with that exception, whose
            // message comes from the data's "message".
            await transport.HandleMessage($"{{\"type\":\"System.TimeoutException\",\"rid\":{id},\"data\":{{\"message\":\"no grid\"}}}}");
            Assert.Equal("no grid", (await Assert.ThrowsAsync<TimeoutException>(() => failed)).Message);
        }
    }
}
