/*
 * A received message whose body can be answered with an optional reply.
 */
using UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.Messages;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.Communication
{
    internal interface IPayload
    {
        IBaseMessage Data { get; }

        void Reply(IBaseMessage replyMessage = null);
    }
}
