using System;

namespace UiPath.UIAutomationNext.Exceptions
{
    /// <summary>
    /// A property that the activity needs was not set; the message names it.
    /// </summary>
    [Serializable]
    public class NotInitializedException : UiAutomationException
    {
        public NotInitializedException(string propertyName)
            : base(string.Format(Properties.UiPath_UIAutomationNext.NotInitialized, propertyName))
        {
        }
    }
}
