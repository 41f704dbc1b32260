using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Contracts;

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
