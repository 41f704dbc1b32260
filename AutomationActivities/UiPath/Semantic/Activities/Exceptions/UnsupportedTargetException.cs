/*
 * UiAutomationException subtype for unsupported targets, carrying only the message that the caller
 * supplies.
 */
using System;
using UiPath.UIAutomationNext.Exceptions;

namespace UiPath.Semantic.Activities.Exceptions
{
    [Serializable]
    public class UnsupportedTargetException : UiAutomationException
    {
        public UnsupportedTargetException(string message) : base(message) { }
    }
}
