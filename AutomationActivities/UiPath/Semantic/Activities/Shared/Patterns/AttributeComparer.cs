/*
 * Evaluates one pattern condition against an attribute value that may be missing. Compare first
 * decides the missing case from the strategy chosen at construction, then hands the condition to a
 * static helper. The class-style helpers treat both values as space-separated token lists.
 */
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;
using UiPath.UIAutomationCore;
using static UiPath.Semantic.Activities.Shared.Patterns.Contracts.IAttributeComparer;

namespace UiPath.Semantic.Activities.Shared.Patterns;

internal class AttributeComparer : IAttributeComparer
{
    private readonly CompareStrategy _strategy;

    public AttributeComparer(CompareStrategy strategy)
    {
        _strategy = strategy;
    }

    public bool Compare(Condition condition, Optional<string> actual, string expected)
    {
        // A missing attribute passes only under IgnoreMissingAttributes. Every other strategy,
        // including Strict, fails it without looking at the condition.
        if (actual == null)
        {
            return _strategy == CompareStrategy.IgnoreMissingAttributes;
        }

        return condition switch
        {
            Condition.Equals => EqualsComparer(actual.Value, expected),
            Condition.Contains => ContainsComparer(actual.Value, expected),
            Condition.ClassContains => ContainsClassComparer(actual.Value, expected),
            Condition.Exists => ExistsComparer(actual.Value),
            Condition.StartsWith => StartsWithComparer(actual.Value, expected),
            Condition.EndsWith => EndsWithComparer(actual.Value, expected),
            Condition.AnyOfClass => AnyOfClassComparer(actual.Value, expected),
            _ => throw new NotImplementedException()
        };
    }

    /// <summary>
    /// True when at least one space-separated token of expected appears among the tokens of actual.
    /// For example, actual "btn primary" and expected "primary large" give true, while
    /// ClassContains below gives false for the same pair.
    /// </summary>
    private static bool AnyOfClassComparer(string? actual, string expected)
    {
        if (actual is null) return false;
        var actualParts = actual.Split(' ');
        return expected.Split(' ').Any(val => actualParts.Contains(val));
    }

    private static bool EqualsComparer(string? actual, string expected) => actual == expected;

    private static bool ContainsComparer(string? actual, string expected) => actual?.Contains(expected) ?? false;

    /// <summary>
    /// Requires every expected token to be present in actual, in any order.
    /// </summary>
    private static bool ContainsClassComparer(string? actual, string expected)
    {
        if (actual is null) return false;
        var actualParts = actual.Split(' ');
        return expected.Split(' ').All(val => actualParts.Contains(val));
    }

    /// <summary>
    /// Like Contains, these use the default case-sensitive string checks, and a null value never
    /// matches.
    /// </summary>
    private static bool StartsWithComparer(string? actual, string expected) => actual?.StartsWith(expected) ?? false;
    private static bool EndsWithComparer(string? actual, string expected) => actual?.EndsWith(expected) ?? false;
    private static bool ExistsComparer(string? actual) => actual != null;
}
