using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Finds, among candidate texts, the one that best matches a text, by spelling or by meaning.
    /// </summary>
    internal interface ITextMatchingService
    {
        /// <summary>The best match; a result of no match type (None) when no candidate matches.</summary>
        Task<TextMatchResult> Match(TextMatchRequest request, CancellationToken token);
    }
}
