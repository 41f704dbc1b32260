namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// A breach of a governance rule and what to do about it.
    /// </summary>
    public class RuleValidationMessage
    {
        public RuleValidationMessage(string message, string recommendation)
        {
            Message = message;
            Recommendation = recommendation;
        }

        public string Message { get; }

        public string Recommendation { get; }
    }
}
