using System;

namespace UiPath.UIAutomationNext.Exceptions
{
    /// <summary>
    /// No element was found for the target.
    /// </summary>
    [Serializable]
    public class NodeNotFoundException : UiAutomationException
    {
        public NodeNotFoundException()
            : base(Properties.UiPath_UIAutomationNext.TargetNotFound)
        {
        }

        public NodeNotFoundException(string message)
            : base(message)
        {
        }
    }
}
