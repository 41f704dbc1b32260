using System;
using UiPath.UIAutomationNext.Exceptions;

namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// A selector of a target, or of one of its anchors, is no valid selector even once its
    /// variables are resolved; the message names the target or anchor and the selector.
    /// </summary>
    [Serializable]
    public class InvalidSelectorException : UiAutomationException
    {
        public InvalidSelectorException(string selectorInfo)
            : base($"{Properties.UiPath_UIAutomationNext.InvalidSelector}: {selectorInfo}")
        {
        }
    }
}
