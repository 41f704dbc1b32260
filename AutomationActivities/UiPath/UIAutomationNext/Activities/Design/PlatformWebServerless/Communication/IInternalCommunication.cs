using UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.Messages;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.Communication
{
    /// <summary>
    /// Adds replying on top of IServerlessCommunication. Payloads use it to answer incoming
    /// requests.
    /// </summary>
    internal interface IInternalCommunication : IServerlessCommunication
    {
        /// <summary>
        /// Send a response back to the origin.
        /// </summary>
        /// <param name="triggerMessage">The original message.</param>
        /// <param name="data">Response data.</param>
        void Reply(IPayload triggerMessage, IBaseMessage data);
    }
}
