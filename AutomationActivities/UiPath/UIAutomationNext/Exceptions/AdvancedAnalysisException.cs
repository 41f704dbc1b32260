using System;

namespace UiPath.UIAutomationNext.Exceptions
{
    /// <summary>
    /// A failure of the advanced analysis whose message is meant for the user, as the analysis
    /// result shows it in place of the generic one.
    /// </summary>
    [Serializable]
    public class AdvancedAnalysisException : UiAutomationException
    {
        public AdvancedAnalysisException(string message)
            : base(message)
        {
        }

        public AdvancedAnalysisException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
