/*
 * Copies into the matched selector's last tag the attributes that the failed selector's last tag
 * had but the matched one lacks. Each value is read live from the matched UI node through the
 * driver, and the matched tag is changed in place. Returns true when at least one attribute was
 * added, and false when there is no matched node or no value could be read.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.TargetEnhancer;

internal class AddMissingAttributesOnMatchedStrategy : ITargetEnhancerStrategy
{
    private readonly IDriverAsyncService _driverAsyncService;

    public AddMissingAttributesOnMatchedStrategy(
        IDriverAsyncService driverAsyncService)
    {
        _driverAsyncService = driverAsyncService;
    }

    public async Task<bool> EnhanceStrategy(EnhancementStrategyRequest strategyRequest)
    {
        var target = strategyRequest.Request.MatchedTargetNode;
        var matchedSelectorLastTag = strategyRequest.MatchedSelectorLastTag;
        var failedSelectorLastTag = strategyRequest.FailedSelectorLastTag;
        if (target == null)
        {
            return false;
        }
        var addedAttributes = false;
        // If the matched tag already carries a text attribute, text attributes from the failed tag
        // are skipped, so no second one is added.
        var hasTextAttribute = matchedSelectorLastTag.Attributes.Any(a => RecoveryConstants.TextAttributes.Contains(a.Name));
        // Evaluated lazily, so each name is checked against the matched tag as it stands at that
        // point in the loop, including attributes added by earlier iterations.
        var missingAttributes = failedSelectorLastTag.Attributes.Where(a => matchedSelectorLastTag.FindAttribute(a.Name) == null);
        foreach (var missingAttribute in missingAttributes)
        {
            if (hasTextAttribute && RecoveryConstants.TextAttributes.Contains(missingAttribute.Name))
            {
                continue;
            }

            // A null result leaves the attribute out and does not count as an addition.
            var matchedAttributeValue = await _driverAsyncService.GetAttributeAsync<string>(target, UiNodeAttribute.From(missingAttribute.Name));
            if (matchedAttributeValue != null)
            {
                var missingPrefix = missingAttribute.Prefix;
                // A 'check' prefix is kept only while the matched tag has no 'check'-prefixed
                // attribute; otherwise the attribute is added with an empty prefix.
                if (missingPrefix == "check" && matchedSelectorLastTag.Attributes.Any(a => a.Prefix == "check"))
                {
                    missingPrefix = string.Empty;
                }
                matchedSelectorLastTag.AddAttribute(missingAttribute.Name, missingPrefix, matchedAttributeValue);
                addedAttributes = true;
            }
        }
        return addedAttributes;
    }
}
