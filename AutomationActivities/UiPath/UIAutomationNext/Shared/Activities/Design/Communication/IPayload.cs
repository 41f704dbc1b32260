/*
 * Wraps received message data; replyMessage defaults to null, so Reply can be called with no
 * argument.
 */
namespace UiPath.UIAutomationNext.Shared.Activities.Design.Communication
{
    internal interface IPayload
    {
        IBaseMessage Data { get; }

        void Reply(IBaseMessage replyMessage = null);
    }
}
