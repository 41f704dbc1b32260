using System;

namespace UiPath.UIAutomationNext.Exceptions
{
    /// <summary>
    /// The application card found no window of its application.
    /// </summary>
    [Serializable]
    public class ApplicationNotFoundException : UiAutomationException
    {
        public ApplicationNotFoundException()
            : base(Properties.UiPath_UIAutomationNext.ApplicationNotFound)
        {
        }

        public ApplicationNotFoundException(string message)
            : base(message)
        {
        }
    }
}
