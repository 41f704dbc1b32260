/*
 * Moves raw string messages: Send pushes one out, and OnMessage delivers incoming ones.
 */
using System;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWebServerless.Communication
{
    internal interface ITransport
    {
        bool Valid { get; }

        event EventHandler<string> OnMessage;

        void Send(string message);
    }
}
