/*
 * Loopback transport: Send raises OnMessage synchronously on the same object, so each sent message
 * goes straight back to its own listeners.
 */
using System;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.Communication
{
    internal class InProcessTransport : ITransport
    {
        public InProcessTransport()
        {
            Valid = true;
        }

        public bool Valid { get; }

        public event EventHandler<string> OnMessage;

        public void Send(string message)
        {
            OnMessage?.Invoke(this, message);
        }
    }
}
