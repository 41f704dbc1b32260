/*
 * Declares a string-based channel: Send pushes text out, OnMessage raises received text, and Valid
 * reports the channel state.
 */
using System;

namespace UiPath.UIAutomationNext.Shared.Activities.Design.Communication
{
    internal interface ITransport
    {
        bool Valid { get; }
        event EventHandler<string> OnMessage;
        void Send(string message);
    }
}
