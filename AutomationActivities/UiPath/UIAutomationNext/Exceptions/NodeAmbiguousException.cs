using System;

namespace UiPath.UIAutomationNext.Exceptions
{
    /// <summary>
    /// More than one element was found for the target, and none is the best.
    /// </summary>
    [Serializable]
    public class NodeAmbiguousException : UiAutomationException
    {
        public NodeAmbiguousException()
            : base(Properties.UiPath_UIAutomationNext.NodeAmbiguous)
        {
        }

        public NodeAmbiguousException(string message)
            : base(message)
        {
        }
    }
}
