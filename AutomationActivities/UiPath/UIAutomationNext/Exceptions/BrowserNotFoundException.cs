using System;

namespace UiPath.UIAutomationNext.Exceptions
{
    /// <summary>
    /// A browser activity was given no browser and runs in no browser's scope.
    /// </summary>
    [Serializable]
    public class BrowserNotFoundException : UiAutomationException
    {
        public BrowserNotFoundException()
            : base(Properties.UiPath_UIAutomationNext.BrowserNotFound)
        {
        }
    }
}
