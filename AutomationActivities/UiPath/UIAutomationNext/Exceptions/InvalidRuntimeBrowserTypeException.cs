using System;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Exceptions
{
    /// <summary>
    /// A run was to be switched to a browser that runs may not use.
    /// </summary>
    [Serializable]
    public class InvalidRuntimeBrowserTypeException : UiAutomationException
    {
        public InvalidRuntimeBrowserTypeException(NBrowserType browserType)
            : base(string.Format(Properties.UiPath_UIAutomationNext.InvalidRuntimeBrowserType, browserType))
        {
        }
    }
}
