/*
 * Adapts a send delegate to ITransport. Outgoing messages go through the delegate without waiting.
 * Incoming messages are raised to subscribers as OnMessage events.
 */
using System;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Shared.RecoveryPanel
{
    internal class WebViewTransport : ITransport
    {
        private readonly Func<string, Task<string>> _sendMessageAction;

        public WebViewTransport(Func<string, Task<string>> sendMessageAction)
        {
            _sendMessageAction = sendMessageAction;
        }

        public event EventHandler<string> OnMessage;

        public bool Valid => true;

        public void Send(string message)
        {
            // Fire-and-forget: Send returns before the delegate's task finishes, and the reply
            // string it produces is discarded.
            _sendMessageAction.Invoke(message).DoNotAwait();
        }

        public Task<string> HandleMessage(string message)
        {
            // A null message reaches subscribers as an empty string; the already-completed task
            // carries null, so callers receive no reply.
            OnMessage?.Invoke(this, message ?? string.Empty);

            return Task.FromResult<string>(null);
        }
    }
}
