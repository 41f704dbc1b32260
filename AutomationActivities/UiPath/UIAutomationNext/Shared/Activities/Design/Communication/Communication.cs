using System;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UiPath.UIAutomationNext.Logger;
using PendingRequests = UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.Communication.TaskCollection<UiPath.UIAutomationNext.Shared.Activities.Design.Communication.IBaseMessage>;

namespace UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

/// <summary>
/// Sends the shared messages over a string transport as JSON envelopes: "type" names the message
/// through the type provider, "data" holds it, "id" is set when a reply is awaited and "rid" on a
/// reply. A reply whose type names an exception fails the waiting request with data's "message".
/// </summary>
internal class Communication : IInternalCommunication
{
    private static int s_messageId;

    private readonly ITransport _transport;
    private readonly ITypeProvider _typeProvider;
    private readonly IBaseLogger _logger;
    private readonly PendingRequests _pending = new();

    public Communication(ITransport transport, ITypeProvider typeProvider, IBaseLogger logger)
    {
        _transport = transport;
        _typeProvider = typeProvider;
        _logger = logger;
        _transport.OnMessage += HandleMessage;
    }

    public event Action<ICommunication, IPayload> MessageReceived;

    public void Send(IBaseMessage data) => _transport.Send(Serialize(new Payload { Data = data }));

    public async Task<TResponse> SendAsync<TResponse, TRequest>(TRequest req)
        where TResponse : IBaseMessage where TRequest : IBaseMessage
    {
        var payload = new Payload { Data = req, Id = Interlocked.Increment(ref s_messageId) };
        // Registered before sending, since a transport may deliver the reply inside Send.
        var reply = _pending.Create(payload.Id.Value);
        _transport.Send(Serialize(payload));

        return (TResponse)await reply;
    }

    /// <summary>
    /// Only a received message that carried an id can be answered; others are left unanswered.
    /// </summary>
    public void Reply(IPayload triggerMessage, IBaseMessage data)
    {
        if (triggerMessage is Payload { Id: not null } request)
        {
            _transport.Send(Serialize(new Payload { Data = data, ReplyToId = request.Id }));
        }
    }

    private void HandleMessage(object sender, string message)
    {
        Payload payload;
        try
        {
            payload = Deserialize(message);
        }
        catch (Exception ex)
        {
            _logger?.Warning?.Write($"Error reading message : {ex.Message}");
            return;
        }

        // A reply that matches no pending request is raised as an ordinary message.
        if (payload.ReplyToId is int replyToId &&
            (payload.Exception != null ? _pending.TrySetException(replyToId, payload.Exception) : _pending.TrySetResult(replyToId, payload.Data)))
        {
            return;
        }

        if (payload.Id.HasValue)
        {
            payload.Channel = this;
        }

        MessageReceived?.Invoke(this, payload);
    }

    private string Serialize(Payload payload)
    {
        var envelope = new JObject();
        if (payload.Data != null)
        {
            envelope["type"] = _typeProvider.GetTypeName(payload.Data.GetType());
            envelope["data"] = JToken.FromObject(payload.Data);
        }

        if (payload.Id.HasValue)
        {
            envelope["id"] = payload.Id.Value;
        }

        if (payload.ReplyToId.HasValue)
        {
            envelope["rid"] = payload.ReplyToId.Value;
        }

        return envelope.ToString(Formatting.None);
    }

    /// <summary>
    /// A message of a type the provider does not know keeps null data.
    /// </summary>
    private Payload Deserialize(string message)
    {
        var envelope = JObject.Parse(message);
        var payload = new Payload { Id = (int?)envelope["id"], ReplyToId = (int?)envelope["rid"] };
        var typeName = (string)envelope["type"];
        var data = envelope["data"];

        if (string.IsNullOrEmpty(typeName))
        {
            return payload;
        }

        if (_typeProvider.GetExceptionType(typeName) is { } exceptionType)
        {
            var text = data?.Type == JTokenType.Object ? (string)data["message"] : null;
            payload.Exception = Activator.CreateInstance(exceptionType, text) as Exception ?? new Exception(text);
        }
        else if (_typeProvider.FromTypeName(typeName) is { } type && data != null)
        {
            payload.Data = (IBaseMessage)data.ToObject(type);
        }

        return payload;
    }

    private sealed class Payload : IPayload
    {
        public int? Id { get; init; }

        public int? ReplyToId { get; init; }

        public IBaseMessage Data { get; set; }

        public Exception Exception { get; set; }

        public IInternalCommunication Channel { get; set; }

        public void Reply(IBaseMessage replyMessage = null) => Channel?.Reply(this, replyMessage);
    }
}
