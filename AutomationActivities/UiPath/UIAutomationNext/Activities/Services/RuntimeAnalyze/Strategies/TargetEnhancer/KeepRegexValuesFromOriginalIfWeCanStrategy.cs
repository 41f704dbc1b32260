/*
 * Carries wildcard and regex patterns from the failed selector's last tag over to the matched one,
 * as long as the pattern still matches the matched tag's value. An attribute qualifies when its
 * failed value contains '*' or is paired with matching='regex'. For each such attribute, the
 * matched literal value is replaced by the original pattern, together with its prefixed matching
 * entry when there was one. Values holding a {{...}} design variable are left unchanged. Returns
 * true when at least one attribute was replaced.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.TargetEnhancer;

internal class KeepRegexValuesFromOriginalIfWeCanStrategy : ITargetEnhancerStrategy
{
    private const string DesignVariableStart = "{{";
    private const string DesignVariableEnd = "}}";

    public async Task<bool> EnhanceStrategy(EnhancementStrategyRequest strategyRequest)
    {
        await Task.CompletedTask;

        var matchedSelectorLastTag = strategyRequest.MatchedSelectorLastTag;
        // Blank values are dropped first, then the rest are grouped by name. In each group the
        // unprefixed entry supplies the value and the prefixed entry supplies the matching mode.
        var attributes = strategyRequest.FailedSelectorLastTag.Attributes
            .Where(a => !a.Value.IsNullOrWhiteSpace())
            .GroupBy(a => a.Name)
            .Select(g => (Name: g.Key,
                Value: g.FirstOrDefault(a => a.Prefix.IsNullOrEmpty()),
                Matching: g.FirstOrDefault(a => !a.Prefix.IsNullOrEmpty())));
        var regexAttribute = false;
        foreach (var (name, value, matching) in attributes)
        {
            var currentValue = value?.Value ?? string.Empty;
            var prevPrefix = matching?.Prefix ?? string.Empty;
            var prevValue = matching?.Value ?? string.Empty;
            var contains = currentValue.Contains("*");
            var textRegexMatching = prevPrefix == "matching" && prevValue == "regex";
            if ((contains || textRegexMatching))
            {
                if (!ContainsVariables(currentValue))
                {
                    var attribute = matchedSelectorLastTag.FindAttribute(name);
                    if (attribute != null)
                    {
                        // Regex mode uses the value as is. Otherwise the value is a wildcard: it
                        // is escaped, then '*' becomes '.*' and '?' becomes '.', so 'Order*'
                        // becomes 'Order.*'. IsMatch is unanchored, so 'Order.*' also matches 'My
                        // Order 42'.
                        var regex = textRegexMatching ? currentValue : Regex.Escape(currentValue).Replace(@"\*", ".*").Replace(@"\?", ".");
                        if (Regex.IsMatch(attribute.Value, regex, RegexOptions.Singleline | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase))
                        {
                            // The literal entry is removed and re-added, so the tag ends with the
                            // prefixed matching entry, when there was one, followed by the
                            // unprefixed pattern value.
                            matchedSelectorLastTag.RemoveAttribute(attribute);
                            if (!prevPrefix.IsNullOrEmpty())
                            {
                                matchedSelectorLastTag.AddAttribute(attribute.Name, prevPrefix, prevValue);
                            }
                            matchedSelectorLastTag.AddAttribute(attribute.Name, null, currentValue);
                            regexAttribute = true;
                        }
                    }
                }
            }
        }
        return regexAttribute;
    }

    /// <summary>
    /// Takes the first '{{' and the first '}}' after it. The text between them is the name, and
    /// their placement gives Exact, Left, Right or Middle. For example, 'a{{x}}' has '{{' at 1 and
    /// '}}' at 4; 4 plus 2 equals the length 6, so it gives Right with name 'x'. The only caller
    /// passes a non-null value.
    /// </summary>
    private static (VariablePositionInSelector Position, string Name) GetDesignVariablePositionAndName(string? attributeValue)
    {
        var startPos = attributeValue.IndexOf(DesignVariableStart, StringComparison.InvariantCultureIgnoreCase);
        if (startPos == -1)
        {
            return (VariablePositionInSelector.None, string.Empty);
        }
        // Searching from startPos means a '}}' before the '{{' is not paired with it; without a
        // closing '}}' there is no variable.
        var endPos = attributeValue.IndexOf(DesignVariableEnd, startPos, StringComparison.InvariantCultureIgnoreCase);
        if (endPos == -1)
        {
            return (VariablePositionInSelector.None, string.Empty);
        }
        var varName = attributeValue.Substring(startPos + DesignVariableStart.Length, endPos - startPos - DesignVariableStart.Length);
        var position = (startPos == 0
            ? (endPos + DesignVariableStart.Length == attributeValue.Length ? VariablePositionInSelector.Exact : VariablePositionInSelector.Left)
            : (endPos + DesignVariableStart.Length == attributeValue.Length) ? VariablePositionInSelector.Right : VariablePositionInSelector.Middle);
        return (position, varName);
    }

    private static bool ContainsVariables(string? attributeValue)
    {
        return GetDesignVariablePositionAndName(attributeValue).Position != VariablePositionInSelector.None;
    }
}
