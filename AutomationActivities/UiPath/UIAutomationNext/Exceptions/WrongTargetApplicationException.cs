using System;

namespace UiPath.UIAutomationNext.Exceptions
{
    /// <summary>
    /// The element was found in another application than the one of the card.
    /// </summary>
    [Serializable]
    public class WrongTargetApplicationException : UiAutomationException
    {
        public WrongTargetApplicationException()
            : base(Properties.UiPath_UIAutomationNext.WrongTargetApplication)
        {
        }

        public WrongTargetApplicationException(string message)
            : base(message)
        {
        }
    }
}
