using System;

namespace UiPath.UIAutomationNext.Exceptions
{
    /// <summary>
    /// The element handed to the activity has no driver node.
    /// </summary>
    [Serializable]
    public class InvalidInUiElementException : UiAutomationException
    {
        public InvalidInUiElementException()
            : base(Properties.UiPath_UIAutomationNext.InvalidInUiElement)
        {
        }

        public InvalidInUiElementException(string message)
            : base(message)
        {
        }
    }
}
