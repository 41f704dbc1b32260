/*
 * Checks a pattern's element tree and its actions, and returns an error message, or null when the
 * pattern is valid. IsValidPattern runs the data check before the action check, so only the first
 * failure is reported, prefixed with the pattern name. The data check applies root-only rules
 * once, then walks the children recursively and checks array nodes before descending into them.
 * The action check collects every non-empty id in the tree.
 */
using UiPath.Semantic.Activities.Shared.Patterns.Actions;

namespace UiPath.Semantic.Activities.Shared.Patterns.Validators;

internal static partial class PatternValidator
{
    private static readonly HashSet<string> s_unsupportedTargetTagsInActions = new()
    {
        "IFRAME",
    };

    public static string IsValidPattern(Pattern pattern)
    {
        var name = pattern.Info.Name;

        if (IsValidPatternData(pattern.Data) is { } patternError)
        {
            return name + " : " + patternError;
        }

        if (IsValidActions(pattern) is { } actionsError)
        {
            return name + " : " + actionsError;
        }

        return null;
    }

    public static string IsValidPatternData(PatternData data)
    {
        if (data.Parent == null)
        {
            // A root with no Context also fails here, because the null-propagated level is not
            // equal to 0.
            if (data.Context?.MaxLevel != 0)
            {
                return "Must have max level 0 for first element";
            }

            if (data.IsArray)
            {
                return "Must start with a valid tag or uipath_any. Found array";
            }

            // Example: a uipath_any root with no attributes and one plain DIV child counts 0 + 0 +
            // 1 = 1 and passes, while a tree of only any or array nodes with no attributes counts
            // 0.
            if (CountNonGenericTypes(data) == 0)
            {
                return "Must contain at least an attribute or tag name with a concrete value";
            }

            if (!CheckUniqueIds(data, new HashSet<string>()))
            {
                return "Elements must have unique ids";
            }
        }

        if (data.Children != null)
        {
            foreach (var childData in data.Children)
            {
                if (childData.IsArray)
                {
                    // These array checks run before recursing into the child, so an array's own
                    // error is reported ahead of any error inside it.
                    if ((childData.Children?.Count ?? 0) == 0)
                    {
                        return "Array must have at least one children";
                    }

                    if (childData.Children.First().IsArray)
                    {
                        return "Array with first child another array";
                    }
                }

                if (IsValidPatternData(childData) is { } result)
                {
                    return result;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Every action must name an element the pattern gives an id to.
    /// </summary>
    public static string IsValidActions(Pattern pattern)
    {
        if (pattern.Actions is not { } actions)
        {
            return null;
        }

        var ids = new HashSet<string>();
        CollectIds(pattern.Data, ids);
        var actionIds = actions.SetTypes.Select(a => a.Id)
            .Concat(actions.SetAnchors.Select(a => a.TargetId))
            .Concat(actions.SetValues.Select(a => a.TargetId))
            .Concat(actions.SetFrameworkInfo.Select(a => a.ElementId))
            .Concat(actions.SetDateTimeInfo.Select(a => a.ElementId));
        // A null action id is looked up as the empty string, which CollectIds never stores;
        // FirstOrDefault then returns null, so the All check is what rejects it.
        var unknown = actionIds.FirstOrDefault(id => !ids.Contains(id ?? string.Empty));
        return unknown is null && actionIds.All(id => id is not null) ? null : $"Action for an element without id '{unknown}'";
    }

    private static void CollectIds(PatternData data, ISet<string> ids)
    {
        if (data.Context?.Id is { } id && !id.IsNullOrEmpty())
        {
            ids.Add(id);
        }

        data.Children?.ForEach(child => CollectIds(child, ids));
    }

    private static int CountNonGenericTypes(PatternData data)
    {
        var count = data.IsAny || data.IsArray ? 0 : 1;
        count += data.Attributes.Count;

        if (data.Children == null)
        {
            return count;
        }

        count += data.Children.Sum(CountNonGenericTypes);
        return count;
    }

    private static bool CheckUniqueIds(PatternData data, ISet<string> ids)
    {
        // HashSet.Add returns false for an id that was already seen, and All stops at the first
        // failing subtree.
        if (data.Context is { } context && !context.Id.IsNullOrEmpty() && !ids.Add(data.Context.Id))
        {
            return false;
        }

        return data.Children == null || data.Children.All(p => CheckUniqueIds(p, ids));
    }
}
