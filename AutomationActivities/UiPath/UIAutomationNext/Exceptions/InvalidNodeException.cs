using System;

namespace UiPath.UIAutomationNext.Exceptions
{
    /// <summary>
    /// The element a node stood for is no longer there, or the node never held a usable element.
    /// </summary>
    [Serializable]
    public class InvalidNodeException : UiAutomationException
    {
        public InvalidNodeException()
            : this(Properties.UiPath_UIAutomationNext.UINodeUninitializedElement)
        {
        }

        public InvalidNodeException(string message)
            : base(message)
        {
        }
    }
}
