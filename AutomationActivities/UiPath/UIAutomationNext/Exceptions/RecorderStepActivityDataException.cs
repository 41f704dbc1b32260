using System;

namespace UiPath.UIAutomationNext.Exceptions
{
    /// <summary>
    /// A recorder step cannot give its action the data it needs (its element is gone); the
    /// message tells the user what is missing.
    /// </summary>
    [Serializable]
    public class RecorderStepActivityDataException : UiAutomationException
    {
        public RecorderStepActivityDataException(string message)
            : base(message)
        {
        }
    }
}
