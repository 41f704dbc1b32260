using System.Text.Json;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;

/// <summary>
/// Handlers by payload type: the message type is the payload's RequestType name, and the payload
/// is read from the message as that type.
/// </summary>
internal static class CommunicationChannelExtensions
{
    public static void RegisterHandler<TMessage>(this ICommunicationChannel channel, MessageHandler<TMessage> handler)
    {
        channel.RegisterHandler(RequestTypeCache.GetMessageType<TMessage>(), (message, communicationChannel) =>
        {
            // A received payload is its JSON element; its text is read as the payload type.
            var json = message.Payload?.ToString();
            var payload = string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<TMessage>(json, UIAMessage.JsonSerializerOptions);
            return handler(message, payload, communicationChannel);
        });
    }

    public static void UnRegisterHandler<TMessage>(this ICommunicationChannel channel)
    {
        channel.UnRegisterHandler(RequestTypeCache.GetMessageType<TMessage>());
    }
}
