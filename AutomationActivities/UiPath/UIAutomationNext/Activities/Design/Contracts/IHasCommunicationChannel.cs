/*
 * Marks a type that exposes an ICommunicationChannel through a read-only property.
 */
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.Contracts
{
    internal interface IHasCommunicationChannel
    {
        ICommunicationChannel CommunicationChannel { get; }
    }
}
