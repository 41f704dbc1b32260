/*
 * Removes every 'check'-prefixed attribute from the matched selector's last tag, but only when the
 * failed selector's last tag has none. It returns true after removing them, and returns false with
 * the tag untouched otherwise.
 */
using System.Linq;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.TargetEnhancer;

internal class CleanupTextSelectorAttributesStrategy : ITargetEnhancerStrategy
{
    public async Task<bool> EnhanceStrategy(EnhancementStrategyRequest request)
    {
        await Task.CompletedTask;
        var missingAttributes = request.FailedSelectorLastTag.Attributes.Where(attr => attr.Prefix == "check").ToArray();
        if (missingAttributes.Any())
        {
            return false;
        }
        request.MatchedSelectorLastTag.RemoveAttributes(attr => attr.Prefix == "check");
        return true;
    }
}
