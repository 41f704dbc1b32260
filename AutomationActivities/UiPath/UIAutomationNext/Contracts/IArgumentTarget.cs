using System.Activities;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// A target whose selectors and texts are workflow arguments, resolved before each search.
    /// </summary>
    public interface IArgumentTarget : ITarget
    {
        InArgument<string> FullSelectorArgument { get; set; }

        InArgument<string> FuzzySelectorArgument { get; set; }

        InArgument<string> NativeTextArgument { get; set; }

        InArgument<string> CvTextArgument { get; set; }

        /// <summary>
        /// The semantic texts as a JSON array.
        /// </summary>
        InArgument<string> SemanticTextArgument { get; }

        string CvText { get; set; }

        string[] SemanticTexts { get; set; }
    }
}
