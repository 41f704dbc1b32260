namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;

/// <summary>
/// Handlers by payload type: the message type is the payload's RequestType name, and the payload
/// is read from the message as that type.
/// </summary>
internal static class CommunicationChannelExtensions
{
    public static void RegisterHandler<TMessage>(this ICommunicationChannel channel, MessageHandler<TMessage> handler)
    {
        channel.RegisterHandler(RequestTypeCache.GetMessageType<TMessage>(),
            (message, communicationChannel) => handler(message, message.Get<TMessage>(), communicationChannel));
    }

    public static void UnRegisterHandler<TMessage>(this ICommunicationChannel channel)
    {
        channel.UnRegisterHandler(RequestTypeCache.GetMessageType<TMessage>());
    }
}
