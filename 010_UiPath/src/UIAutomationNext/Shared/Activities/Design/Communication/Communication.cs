using System;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.Communication;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Shared.Activities.Design.Communication
{
    /// <summary>
    /// Sends messages over a string transport, each named by the type provider, and matches replies
    /// to waiting requests by id. Incoming messages that are not replies are raised through
    /// MessageReceived.
    /// </summary>
    internal class Communication : IInternalCommunication
    {
        private static int s_messageId;

        private readonly ITransport _transport;
        private readonly ITypeProvider _typeProvider;
        private readonly IBaseLogger _logger;
        private readonly TaskCollection<IBaseMessage> _collection = new TaskCollection<IBaseMessage>();

        public Communication(ITransport transport, ITypeProvider typeProvider, IBaseLogger logger)
        {
            _transport = transport;
            _typeProvider = typeProvider;
            _logger = logger;
            _transport.OnMessage += HandleMessage;
        }

        public event Action<ICommunication, IPayload> MessageReceived;

        public void Send(IBaseMessage data) => _transport.Send(Serialize(new Envelope { Data = data }));

        /// <summary>
        /// The cast throws InvalidCastException if the reply is of another message type.
        /// </summary>
        public async Task<TResponse> SendAsync<TResponse, TRequest>(TRequest req)
            where TResponse : IBaseMessage
            where TRequest : IBaseMessage
        {
            var envelope = new Envelope { Data = req, Id = Interlocked.Increment(ref s_messageId) };
            // Registered before sending, so a reply delivered inside Send finds its entry.
            var task = _collection.Create(envelope.Id.Value);
            _transport.Send(Serialize(envelope));
            return (TResponse)await task;
        }

        /// <summary>
        /// Only messages that came with an id can be replied to; a reply to any other is dropped.
        /// </summary>
        public void Reply(IPayload triggerMessage, IBaseMessage data)
        {
            if (triggerMessage is Envelope { Id: { } id })
            {
                _transport.Send(Serialize(new Envelope { Data = data, ReplyToId = id }));
            }
        }

        private void HandleMessage(object sender, string message)
        {
            Envelope envelope;
            try
            {
                envelope = Deserialize(message);
            }
            catch (Exception ex)
            {
                _logger?.Warning?.Write($"Error deserializing message : {ex}");
                return;
            }

            // A reply with an error fails the waiting request, any other reply completes it. A
            // reply that no request waits for is raised as an ordinary message.
            if (envelope.ReplyToId is { } replyTo)
            {
                if (envelope.ExceptionType != null)
                {
                    var exceptionType = _typeProvider.GetExceptionType(envelope.ExceptionType);
                    var exception = Activator.CreateInstance(exceptionType, envelope.ExceptionMessage) as Exception ?? new Exception(envelope.ExceptionMessage);
                    if (_collection.TrySetException(replyTo, exception))
                    {
                        return;
                    }
                }
                else if (_collection.TrySetResult(replyTo, envelope.Data))
                {
                    return;
                }
            }

            envelope.Channel = envelope.Id.HasValue ? this : null;
            // Each handler runs on its own, so one that throws neither stops the others nor
            // reaches the transport.
            foreach (var handler in MessageReceived?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                try
                {
                    ((Action<ICommunication, IPayload>)handler)(this, envelope);
                }
                catch (Exception ex)
                {
                    _logger?.Error?.Write($"Error invoking message handler : {ex}");
                }
            }
        }

        private string Serialize(Envelope envelope)
        {
            if (envelope.Data != null)
            {
                envelope.Type = _typeProvider.GetTypeName(envelope.Data.GetType());
                envelope.SerializedData = JToken.FromObject(envelope.Data);
            }
            return JsonConvert.SerializeObject(envelope);
        }

        /// <summary>
        /// A message of a type that the provider does not know reaches the handlers with null Data.
        /// </summary>
        private Envelope Deserialize(string message)
        {
            var envelope = JsonConvert.DeserializeObject<Envelope>(message) ?? new Envelope();
            var type = _typeProvider.FromTypeName(envelope.Type);
            if (type != null && envelope.SerializedData != null)
            {
                envelope.Data = (IBaseMessage)envelope.SerializedData.ToObject(type);
            }
            envelope.SerializedData = null;
            return envelope;
        }

        /// <summary>
        /// The message on the wire: its type name, the id a reply refers to, and the message itself.
        /// </summary>
        private class Envelope : IPayload
        {
            [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
            public string Type { get; set; }

            [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
            public int? Id { get; set; }

            [JsonProperty("rid", NullValueHandling = NullValueHandling.Ignore)]
            public int? ReplyToId { get; set; }

            [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
            public JToken SerializedData { get; set; }

            [JsonProperty("exceptionType", NullValueHandling = NullValueHandling.Ignore)]
            public string ExceptionType { get; set; }

            [JsonProperty("exceptionMessage", NullValueHandling = NullValueHandling.Ignore)]
            public string ExceptionMessage { get; set; }

            [JsonIgnore]
            public IBaseMessage Data { get; set; }

            [JsonIgnore]
            public IInternalCommunication Channel { get; set; }

            public void Reply(IBaseMessage replyMessage = null) => Channel?.Reply(this, replyMessage);
        }
    }
}
