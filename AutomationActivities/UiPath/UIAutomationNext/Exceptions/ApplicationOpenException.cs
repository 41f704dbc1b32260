using System;

namespace UiPath.UIAutomationNext.Exceptions
{
    /// <summary>
    /// The application card could not open its application.
    /// </summary>
    [Serializable]
    public class ApplicationOpenException : UiAutomationException
    {
        public ApplicationOpenException()
            : base(Properties.UiPath_UIAutomationNext.ApplicationOpenFailed)
        {
        }

        public ApplicationOpenException(string message)
            : base(message)
        {
        }
    }
}
