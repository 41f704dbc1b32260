using System;

namespace UiPath.UIAutomationNext.Exceptions
{
    /// <summary>
    /// The action ran, but its verification found that it did not take effect.
    /// </summary>
    [Serializable]
    public class VerifyActivityExecutionException : UiAutomationException
    {
        public VerifyActivityExecutionException()
            : base(Properties.UiPath_UIAutomationNext.VerifyActivityExecutionFailed)
        {
        }

        public VerifyActivityExecutionException(string message)
            : base(message)
        {
        }
    }
}
