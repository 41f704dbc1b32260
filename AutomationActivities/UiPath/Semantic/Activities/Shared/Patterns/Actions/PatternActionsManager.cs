/*
 * Applies a pattern's declared actions to a matched element tree, then runs any custom action
 * class registered for the pattern's name. Apply runs the type, anchor, value, framework-info and
 * date-time lists in that order. The type, framework-info and date-time steps search the match
 * tree for the element whose context id equals the action's id. Anchor and value steps go through
 * ComputeValue, which evaluates the action's IPatternValue once per loop instance of the target.
 * Most steps only fill a field that is still empty or not yet set by a pattern, so earlier actions
 * win over later ones.
 */
using System.Reflection;

using UiPath.Semantic.Activities.Enums;
using DOMDateTimeType = UiPath.Semantic.Activities.Models.DateTimeType;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;

namespace UiPath.Semantic.Activities.Shared.Patterns.Actions;

internal class PatternActionsManager : IPatternActionsManager
{
    /// <summary>
    /// Assembly scanned for custom action classes; it is read only when an instance first builds
    /// its cache, so changing it later does not affect instances that have already scanned.
    /// </summary>
    public static Assembly CustomActionsAssembly { get; set; } = Assembly.GetExecutingAssembly();

    /// <summary>
    /// Maps a pattern name to a lazily created custom action instance; null until
    /// ApplyCustomActions first runs, then reused for every later Apply on this instance.
    /// </summary>
    private IDictionary<string, Lazy<IPatternCustomActions>> _cachedCustomActionInstances;

    public void Apply(PatternMatch match, PatternActions actions, Pattern pattern)
    {
        if (actions != null)
        {
            // Apply changes to current match
            foreach (TypeAction type in actions.SetTypes)
            {
                ApplyType(match, type);
            }

            foreach (AnchorInfo anchorInfo in actions.SetAnchors)
            {
                ApplyAnchor(match, anchorInfo);
            }

            foreach (var valueInfo in actions.SetValues)
            {
                ApplyValueActions(match, valueInfo);
            }

            foreach (var patternFrameworkInfo in actions.SetFrameworkInfo)
            {
                ApplySetPatternInfo(match, patternFrameworkInfo);
            }

            foreach (var dateTimeInfo in actions.SetDateTimeInfo)
            {
                ApplySetDateTimeInfo(match, dateTimeInfo);
            }
        }

        // Runs even when actions is null, so a pattern with only a custom action class is still
        // processed.
        if (pattern?.Info.Name != null)
        {
            // Apply more complex actions based on the pattern name just for few specific cases.
            // If this will grow that custom actions would end up being more complicated as now.
            ApplyCustomActions(pattern.Info.Name, match);
        }
    }

    /// <summary>
    /// Maps each type marked with PatternCustomActionsAttribute to its PatternName. Any exception
    /// while scanning, including ToDictionary's error when two types share a PatternName, is caught
    /// and yields an empty map, so no custom actions run.
    /// </summary>
    private static IDictionary<string, Lazy<IPatternCustomActions>> GetCustomActionsClasses()
    {
        // loads once on first pattern use
        try
        {
            return CustomActionsAssembly.GetTypes()
                .Where(type => type.GetCustomAttribute(typeof(PatternCustomActionsAttribute)) != null)
                .Select(type =>
                {
                    var attribute = type.GetCustomAttribute<PatternCustomActionsAttribute>();
                    return (attribute.PatternName, type);
                })
                .ToDictionary(kv => kv.PatternName, kv => new Lazy<IPatternCustomActions>(() =>
                {
                    // A type that cannot be created, or that does not implement
                    // IPatternCustomActions, gives null, which ApplyCustomActions skips; Lazy
                    // keeps that null, so creation is tried only once.
                    try
                    {
                        return Activator.CreateInstance(kv.type) as IPatternCustomActions;
                    }
                    catch
                    {

                    }
                    return null;
                }));
        }
        catch (Exception)
        {
            return new Dictionary<string, Lazy<IPatternCustomActions>>();
        }
    }

    private void ApplyCustomActions(string name, PatternMatch match)
    {
        if (_cachedCustomActionInstances == null)
        {
            _cachedCustomActionInstances = GetCustomActionsClasses();
        }

        if (_cachedCustomActionInstances.TryGetValue(name, out var actionsInstance))
        {
            actionsInstance.Value?.Process(match);
        }
    }

    /// <summary>
    /// Lazily yields one result per loop instance from GetLoopNodesFor, pairing that instance's
    /// target element with the node or string that the pattern value produces from the same
    /// instance's element map.
    /// </summary>
    private static IEnumerable<ComputedValueResult> ComputeValue(PatternMatch match, IPatternValue patternValue, string targetId)
    {
        var nodesWithLoops = match.GetLoopNodesFor(targetId);

        foreach (var data in nodesWithLoops)
        {
            var elements = data[targetId];
            // Note that if we have more elements on when we have a pattern value, we won't inherit that pattern value.
            // Too risky to assume that we can do this automatically, should be something implemented on the packageside and make it work
            if (elements.Count <= 1)
            {
                PatternValueResult result = patternValue.GetValue(data);
                yield return new ComputedValueResult(elements.First(), result.NodeResult, result.StringResult);
            }
        }
    }

    private void ApplyValueActions(PatternMatch match, ValueInfo setValue)
    {
        if (setValue.SourceValue == null)
        {
            throw new Exception("Missing source value for set value action.");
        }

        foreach (var computedResult in ComputeValue(match, setValue.SourceValue, setValue.TargetId))
        {
            var targetElement = computedResult.TargetElement;
            var sourceText = computedResult.SourceText;

            var data = targetElement.Node;

            // An input value that is already present is kept, yet the source is still marked
            // Pattern below. SourceText is null when the pattern value has no SourceField, and
            // then InputValue stays null.
            if (data.InputValue == null)
            {
                data.InputValue = sourceText; // "Explain why this pattern was applied" in step-by-step trace is done with the InputValueSource
            }

            targetElement.Node.InputValueSource = InputValueSource.Pattern;
        }
    }

    private void ApplyAnchor(PatternMatch match, AnchorInfo anchorInfo)
    {
        if (anchorInfo.SourceValue == null)
        {
            throw new Exception("Missing source value for set anchor action.");
        }

        foreach (var computedResult in ComputeValue(match, anchorInfo.SourceValue, anchorInfo.TargetId))
        {
            var targetElement = computedResult.TargetElement;
            var sourceElement = computedResult.SourceElement;
            var sourceText = computedResult.SourceText;

            // A target that a pattern has already anchored keeps that anchor, so among several
            // anchor actions on one element the first one applied wins.
            if (targetElement.Node.MainAutoAnchor?.AnchorType == DOMAutoAnchorType.Pattern)
            {
                continue;
            }

            // DomElement anchors use the source node, which only a value without SourceField
            // supplies, and Text anchors use the string; if the needed one is null, the target is
            // left unanchored.
            switch (anchorInfo.Type)
            {
                case AnchorType.DomElement:
                    if (sourceElement != null)
                    {
                        targetElement.Node.MainAutoAnchor = new DOMAutoAnchor
                        {
                            Anchor = sourceElement.Node,
                            AnchorType = DOMAutoAnchorType.Pattern
                        };
                    }
                    break;
                case AnchorType.Text:
                    if (sourceText != null)
                    {
                        targetElement.Node.MainAutoAnchor = new DOMAutoAnchor
                        {
                            Text = sourceText,
                            AnchorType = DOMAutoAnchorType.Pattern
                        };
                    }
                    break;
                // Reached only for a target that produced a result and was not already anchored by
                // a pattern.
                default:
                    throw new InvalidOperationException($"Unknown anchor type: {anchorInfo.Type}.");
            }
        }
    }

    /// <summary>
    /// Searches the match tree depth first; once a match's context id equals the action id, that
    /// match is updated and the matches below it are not visited.
    /// </summary>
    private void ApplyType(PatternMatch match, TypeAction type)
    {
        // Set current element
        if (match.PatternData.Context?.Id == type.Id)
        {
            // Do not overwrite the element type if it was already set by a pattern
            if (!match.PatternNode.Node.ElementTypeSource.IsPatternBased())
            {
                match.PatternNode.Node.ElementType = type.Type;
                match.PatternNode.Node.ElementTypeSource = ElementTypeSource.Pattern;
            }
        }
        else
        {
            // Apply settings to children
            foreach (var child in match.ChildrenMatch)
            {
                ApplyType(child, type);
            }
        }
    }

    private static void ApplySetPatternInfo(PatternMatch match, PatternFrameworkInfo patternFrameworkInfo)
    {
        // Set current element
        if (match.PatternData.Context?.Id == patternFrameworkInfo.ElementId)
        {
            var data = match.PatternNode.Node;

            // Only fills framework info that is still null, so the first action for an element
            // wins.
            if (data.FrameworkInfo == null)
            {
                data.FrameworkInfo = patternFrameworkInfo.FrameworkInfo;
            }

        }
        else
        {
            // Apply settings to children
            foreach (var child in match.ChildrenMatch)
            {
                ApplySetPatternInfo(child, patternFrameworkInfo);
            }
        }
    }

    private static void ApplySetDateTimeInfo(PatternMatch match, PatternDateTimeInfo dateTimeInfo)
    {
        // Set current element
        if (match.PatternData.Context?.Id == dateTimeInfo.ElementId)
        {
            var data = match.PatternNode.Node;

            // Both date-time fields are written together, and only while the type is still None.
            if (data.DateTimeType == DOMDateTimeType.None)
            {
                data.DateTimeType = dateTimeInfo.DateTimeType;
                data.DateTimeComponentType = dateTimeInfo.DateTimeComponentType;
            }
        }
        else
        {
            // Apply settings to children
            foreach (var child in match.ChildrenMatch)
            {
                ApplySetDateTimeInfo(child, dateTimeInfo);
            }
        }
    }

    /// <summary>
    /// Pairs a target element with the source node and text computed for it; anchor actions read
    /// all three, and value actions read only the target and the text.
    /// </summary>
    private readonly struct ComputedValueResult
    {
        public ComputedValueResult(PatternDomElement targetElement, PatternDomElement sourceElement, string sourceText)
        {
            TargetElement = targetElement;
            SourceElement = sourceElement;
            SourceText = sourceText;
        }

        public PatternDomElement TargetElement { get; }
        public PatternDomElement SourceElement { get; }
        public string SourceText { get; }
    }
}
