/*
 * Envelope for one message on the wire: a type name, an id for requests, the id being replied to,
 * and the message body as a JSON string. Reply answers through the channel set on the envelope.
 */
using System.Text.Json.Serialization;

using UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.Messages;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.Communication
{
    internal class CommunicationPayload : IPayload
    {
        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonPropertyName("id")]
        public int? Id { get; set; }

        [JsonPropertyName("rid")]
        public int? ReplyToId { get; set; }

        [JsonPropertyName("data")]
        public string SerializedData { get; set; }

        /// <summary>
        /// Without a channel, Reply does nothing, so only envelopes given a channel can be
        /// answered.
        /// </summary>
        private IInternalCommunication _channel;

        [JsonIgnore]
        public IBaseMessage Data { get; set; }

        public void Reply(IBaseMessage data)
        {
            _channel?.Reply(this, data);
        }

        public void SetChannel(IInternalCommunication communication)
        {
            _channel = communication;
        }
    }
}
