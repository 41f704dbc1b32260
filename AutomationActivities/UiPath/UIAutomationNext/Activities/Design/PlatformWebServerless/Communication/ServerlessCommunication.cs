/*
 * Request and reply messaging over an ITransport. An outgoing message is wrapped in a
 * CommunicationPayload whose body is serialized to JSON and tagged with its assembly-qualified
 * type name. A request also gets a fresh id and a pending task in the TaskCollection. An incoming
 * string is deserialized back to the named type. A payload with a reply id completes the matching
 * pending task, faulting it for an ExceptionResponse; anything else, including a reply that no
 * task awaits, is raised through MessageReceived. Incoming messages with an id get this object as
 * their channel, so handlers can Reply, which copies that id into the reply id.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

using UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.Messages;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.Communication
{
    internal class ServerlessCommunication : IInternalCommunication, IServerlessCommunication
    {
        /// <summary>
        /// Used for both the body and the envelope. Null properties are dropped, so an envelope
        /// without an id or reply id omits those fields. Nesting deeper than 10 levels fails to
        /// serialize.
        /// </summary>
        private static readonly JsonSerializerOptions s_serializerOptions = new JsonSerializerOptions
        {
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            MaxDepth = 10,
            PropertyNameCaseInsensitive = true,
            WriteIndented = false,
        };

        /// <summary>
        /// Static, so ids are unique across all instances in the process. Interlocked.Increment
        /// keeps concurrent requests from getting the same id, and the first id handed out is 1.
        /// </summary>
        private static int s_messageId = 0;

        /// <summary>
        /// Pending request tasks keyed by message id, completed when the matching reply arrives.
        /// </summary>
        private readonly TaskCollection<IBaseMessage> _collection;

        private readonly ITransport _transport;

        private readonly IBaseLogger _logger;

        public ServerlessCommunication(ITransport transport, IBaseLogger logger)
        {
            _transport = transport;
            _logger = logger;

            // Subscribing here routes every incoming string through HandleMessage. With
            // InProcessTransport, a message sent comes back through HandleMessage before Send
            // returns.
            _transport.OnMessage += HandleMessage;
            _collection = new TaskCollection<IBaseMessage>();
        }

        public event Action<IServerlessCommunication, IPayload> MessageReceived;

        public void Send(IBaseMessage data)
        {
            var payload = new CommunicationPayload
            {
                Data = data,
            };

            var message = Serialize(payload);
            _transport.Send(message);
        }

        public async Task<TResponse> SendAsync<TResponse, TRequest>(TRequest req)
            where TResponse : IBaseMessage
            where TRequest : IBaseMessage
        {
            // The task faults when the reply was an ExceptionResponse. The cast throws
            // InvalidCastException when the reply is a message type other than TResponse.
            return (TResponse)await SendInternalAsync(req);
        }

        public void Reply(IPayload triggerMessage, IBaseMessage reply)
        {
            // Only CommunicationPayload triggers can be answered. If the trigger had no id, the
            // reply carries no reply id and the receiver treats it as an ordinary message.
            if (triggerMessage is not CommunicationPayload trigger)
            {
                return;
            }

            var payload = new CommunicationPayload
            {
                Data = reply,
                ReplyToId = trigger.Id,
            };

            var message = Serialize(payload);
            _transport.Send(message);
        }

        private Task<IBaseMessage> SendInternalAsync(IBaseMessage data)
        {
            var payload = new CommunicationPayload
            {
                Data = data,
                Id = Interlocked.Increment(ref s_messageId),
            };

            // The pending task is registered before sending, so a reply that arrives
            // synchronously, as on an in-process transport, already finds it.
            var task = _collection.Create(payload.Id.Value);

            var message = Serialize(payload);
            _transport.Send(message);

            return task;
        }

        private void HandleMessage(object sender, string message)
        {
            var payload = Deserialize(message);

            if (payload == null)
            {
                return;
            }

            // Reply path. If no pending task has this id, the payload falls through and is raised
            // as an ordinary message.
            if (payload.ReplyToId.HasValue)
            {
                // An exception reply faults the waiting task instead of completing it with a
                // result.
                if (payload.Data is ExceptionResponse exceptionResponse)
                {
                    var ex = GetException(exceptionResponse);
                    if (_collection.TrySetException(payload.ReplyToId.Value, ex))
                    {
                        return;
                    }
                }

                if (_collection.TrySetResult(payload.ReplyToId.Value, payload.Data))
                {
                    return;
                }
            }

            // Only messages with an id can be matched by a reply, so only they get a channel for
            // Reply.
            if (payload.Id.HasValue)
            {
                payload.SetChannel(this);
            }

            OnMessageReceived(payload);
        }

        /// <summary>
        /// Rebuilds an exception from its type name and message. For example,
        /// "System.InvalidOperationException" resolves and yields a new InvalidOperationException
        /// carrying the message. An unresolved type, a type that is not an exception, or a type
        /// with no constructor taking a string falls back to a plain Exception with the same
        /// message. Type.GetType with a name that is not assembly-qualified finds only types in the
        /// calling assembly or the core library.
        /// </summary>
        private Exception GetException(ExceptionResponse exceptionResponse)
        {
            try
            {
                var t = Type.GetType(exceptionResponse.ExceptionType);

                if (t == null || !typeof(Exception).IsAssignableFrom(t))
                {
                    return new Exception(exceptionResponse.Message);
                }

                if (Activator.CreateInstance(t, exceptionResponse.Message) is Exception exception)
                {
                    return exception;
                }

                _logger?.Error?.Write($"Exception type: '{exceptionResponse.ExceptionType}' does not exist");
                return new Exception(exceptionResponse.Message);
            }
            catch
            {
                _logger?.Error?.Write($"Cannot create exception: '{exceptionResponse.ExceptionType}' with message '{exceptionResponse.Message}'");
            }

            return new Exception(exceptionResponse.Message);
        }

        /// <summary>
        /// Calls handlers one by one, so a handler that throws is logged and does not stop the
        /// rest. DynamicInvoke wraps a handler's exception in a TargetInvocationException, and that
        /// wrapper is what gets logged.
        /// </summary>
        private void OnMessageReceived(IPayload payload)
        {
            if (MessageReceived == null)
            {
                return;
            }

            var list = MessageReceived.GetInvocationList();
            foreach (var handler in list)
            {
                try
                {
                    handler.DynamicInvoke(this, payload);
                }
                catch (Exception ex)
                {
                    _logger?.Error?.Write($"Error invoking message handler : {ex}");
                }
            }
        }

        /// <summary>
        /// Serializes the body with its runtime type rather than IBaseMessage, so properties of
        /// derived types are kept. If that fails, the envelope still goes out with a type name but
        /// no data.
        /// </summary>
        private string Serialize(CommunicationPayload payload)
        {
            if (payload.Data is not null)
            {
                var messageType = payload.Data.GetType();
                payload.Type = messageType.AssemblyQualifiedName;

                try
                {
                    var serializedData = JsonSerializer.Serialize(payload.Data, messageType, s_serializerOptions);
                    payload.SerializedData = serializedData;
                }
                catch (Exception ex)
                {
                    _logger?.Warning?.Write($"Error serializing message : {ex}");
                }
            }

            // Serializes the outer envelope. SerializedData is a JSON string inside this JSON, so
            // it is escaped once more.
            return JsonSerializer.Serialize(payload, s_serializerOptions);
        }

        private CommunicationPayload Deserialize(string data)
        {
            var payload = JsonSerializer.Deserialize<CommunicationPayload>(data, s_serializerOptions);

            // A type name that does not resolve gives a null type, which fails the IBaseMessage
            // check and throws out of HandleMessage.
            if (!string.IsNullOrWhiteSpace(payload.Type))
            {
                var resultType = Type.GetType(payload.Type);
                var validType = typeof(IBaseMessage).IsAssignableFrom(resultType);

                if (!validType)
                {
                    throw new InvalidOperationException($"Json Deserialization, invalid type found Target: {typeof(IBaseMessage)}. Source: {resultType}");
                }

                try
                {
                    // A body that fails to parse is logged and leaves Data null, so a reply still
                    // completes its task, with null.
                    payload.Data = (IBaseMessage)JsonSerializer.Deserialize(payload.SerializedData, resultType, s_serializerOptions);
                }
                catch (Exception ex)
                {
                    _logger?.Warning?.Write($"Error deserializing message : {ex}");
                }
            }

            // The raw JSON body is discarded once converted, so handlers see only Data.
            payload.SerializedData = null;

            return payload;
        }
    }
}
