using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    /// <summary>
    /// Repesents paramenters to pass to <see cref="Contracts.IFuzzyTargetFinder"/>.
    /// </summary>
    /// <param name="FuzzyOptions"><see cref="FuzzyOptions"/>.</param>
    /// <param name="TextAttributeName">Target's text attribute name. Target can be a button or an element whose text attribute might be used in fuzzy search's weighted comparer.</param>
    /// <param name="TextAttributeValue">Target's text attribute value.</param>
    internal record FuzzyTargetFinderParameters(FuzzyOptions? FuzzyOptions = null, UiNodeAttribute? TextAttributeName = null, string? TextAttributeValue = null);
}
