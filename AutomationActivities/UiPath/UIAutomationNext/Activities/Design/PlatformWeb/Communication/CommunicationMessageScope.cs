/*
 * Allows at most one active scope per message type through the static Instance, which each closed
 * generic type holds separately. Post overwrites the payload, so only the last one is sent, when
 * the scope is disposed.
 */
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;

internal class CommunicationMessageScope<TMessageType> : IDisposable
{
    private readonly ICommunicationChannel _communicationChannel;
    private TMessageType _payload;

    public CommunicationMessageScope(ICommunicationChannel communicationChannel)
    {
        if (Instance is not null)
        {
            throw new InvalidOperationException($"Cannot create a new message scope for type {typeof(TMessageType)}, since one is already active.");
        }

        _communicationChannel = communicationChannel;
        Instance = this;
    }

    public static CommunicationMessageScope<TMessageType> Instance { get; private set; }

    /// <summary>
    /// Instance is cleared before sending, so a new scope can open even if Send throws. If Post was
    /// never called, default(TMessageType) is sent.
    /// </summary>
    public void Dispose()
    {
        Instance = null;
        _communicationChannel.Send(_payload);
    }

    public void Post(TMessageType payload)
    {
        _payload = payload;
    }
}
