/*
 * Turns matched selector values back into design-time variable placeholders. When the Variable
 * option is set and activity variables exist, each matched attribute bound to a variable in the
 * failed target is searched for that variable's runtime value. If the value is found, the
 * attribute becomes {{name}}, padded with '*' according to where the value sat. The position comes
 * from the matched value and is widened by wildcards next to the value in the failed attribute.
 * Returns true when any attribute was rewritten.
 */
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Models;
using System.Linq;
using System;
using System.Runtime.CompilerServices;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.TargetEnhancer;

internal class UpdateVariablesForSelectorStrategy : ITargetEnhancerStrategy
{
    public async Task<bool> EnhanceStrategy(EnhancementStrategyRequest strategyRequest)
    {
        await Task.CompletedTask;
        var enhancementRequest = strategyRequest.Request;
        if (!enhancementRequest.Request.Options.HasFlag(TargetEnhancerOptions.Variable) ||
            enhancementRequest.Request.ActivityVariables is not { } variablesMap)
        {
            return false;
        }

        var variableChanged = false;
        foreach (var tag in strategyRequest.MatchedSelectorLastTag.Attributes)
        {
            // FailedTargetVariables maps attribute names to variable names; the variable must also
            // be present in the activity variable map.
            if (enhancementRequest.FailedTargetVariables.TryGetValue(tag.Name, out var variableName) &&
                variablesMap.TryGetValue(variableName, out var variableValueObject))
            {
                var variableValue = variableValueObject?.ToString();
                // Null or empty values are skipped; an empty value would be found at index 0 of
                // any attribute and wrongly give Left.
                if (variableValue.IsNullOrEmpty())
                {
                    continue;
                }
                var position = GetVariablePosition(tag.Value, variableValue);
                if (position == VariablePositionInSelector.None)
                {
                    continue;
                }
                // Detect if variable is at the left or right of the tag, or at the middle
                var failedAttribute = strategyRequest.FailedSelectorLastTag.FindAttribute(tag.Name);
                // failedAttribute may be null, in which case the position found on the matched
                // value is kept.
                position = EnhanceVariablePosition(position, variableValue, failedAttribute?.Value);
                tag.Value = CreateDesignTimeAttributeWithVariable(variableName, position);

                variableChanged = true;
            }
        }

        return variableChanged;
    }

    /// <summary>
    /// Exact and Middle are final. For Left or Right, the variable value is located in the failed
    /// value: a '*' right after it adds Left, a '*' right before it adds Right, and both give
    /// Middle. For example, matched 'abc-1' with value 'abc' is Left, and failed '*abc*' turns it
    /// into Middle.
    /// </summary>
    private static VariablePositionInSelector EnhanceVariablePosition(VariablePositionInSelector position, string variableValue, string failedAttributeValue)
    {
        if (position is VariablePositionInSelector.Exact or VariablePositionInSelector.Middle)
        {
            return position;
        }

        var failedVariablePos = failedAttributeValue?.IndexOf(variableValue, StringComparison.InvariantCultureIgnoreCase) ?? -1;
        if (failedVariablePos == -1)
        {
            return position;
        }

        // The length and index bounds keep ElementAt inside the string when the value ends or
        // starts the failed attribute.
        var isLeftAnywhere = position == VariablePositionInSelector.Left ||
            (failedVariablePos + variableValue.Length < failedAttributeValue.Length) &&
            failedAttributeValue.ElementAt(failedVariablePos + variableValue.Length) == '*';
        var isRightAnywhere = position == VariablePositionInSelector.Right ||
            (failedVariablePos > 0) && failedAttributeValue.ElementAt(failedVariablePos - 1) == '*';
        if (isLeftAnywhere)
        {
            return isRightAnywhere
                ? VariablePositionInSelector.Middle
                : VariablePositionInSelector.Left;
        }
        else if (isRightAnywhere)
        {
            return VariablePositionInSelector.Right;
        }
        return position;
    }

    /// <summary>
    /// Case-insensitive, and only the first occurrence counts. For example, 'abc' in 'xabc' is at
    /// index 1; 1 plus 3 equals the length 4, so it gives Right.
    /// </summary>
    private static VariablePositionInSelector GetVariablePosition(string attributeValue, string variableValue)
    {
        if (string.Compare(attributeValue, variableValue, StringComparison.InvariantCultureIgnoreCase) == 0)
        {
            return VariablePositionInSelector.Exact;
        }
        var pos = attributeValue.IndexOf(variableValue, StringComparison.InvariantCultureIgnoreCase);
        if (pos == -1)
        {
            return VariablePositionInSelector.None;
        }
        if (pos == 0)
        {
            return VariablePositionInSelector.Left;
        }
        if (pos + variableValue.Length == attributeValue.Length)
        {
            return VariablePositionInSelector.Right;
        }
        return VariablePositionInSelector.Middle;
    }

    /// <summary>
    /// The doubled braces render as literal ones: Exact gives '{{name}}', Left '{{name}}*', Right
    /// '*{{name}}', Middle '*{{name}}*'. None throws, but the caller never passes it.
    /// </summary>
    private static string CreateDesignTimeAttributeWithVariable(string variableName, VariablePositionInSelector position)
    {
        return position switch
        {
            VariablePositionInSelector.Exact => $"{{{{{variableName}}}}}",
            VariablePositionInSelector.Left => $"{{{{{variableName}}}}}*",
            VariablePositionInSelector.Right => $"*{{{{{variableName}}}}}",
            VariablePositionInSelector.Middle => $"*{{{{{variableName}}}}}*",
            _ => throw new ArgumentOutOfRangeException(nameof(position), position, null),
        };
    }
}
