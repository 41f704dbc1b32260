using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    internal interface IFuzzyTextAugmenter
    {
        /// <summary>
        /// Returns the target attributes that have a fuzzy text combo.
        /// </summary>
        IEnumerable<FuzzySelectorResult> GetFuzzySelectorsWithText(ITarget target);
    }
}
