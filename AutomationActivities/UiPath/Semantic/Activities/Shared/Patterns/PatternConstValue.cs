/*
 * Pattern value that always yields the same constant string, whatever elements are supplied, and
 * names no element attributes.
 */
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;

namespace UiPath.Semantic.Activities.Shared.Patterns;

internal class PatternConstValue : IPatternValue
{
    public PatternConstValue(string constValue)
    {
        ConstValue = constValue;
    }

    public string ConstValue { init; get; }

    public IEnumerable<PatternValueAttribute> GetAttributes() => Enumerable.Empty<PatternValueAttribute>();

    public PatternValueResult GetValue(IReadOnlyDictionary<string, List<PatternDomElement>> _)
    {
        return new PatternValueResult { StringResult = ConstValue };
    }

    /// <summary>
    /// Yields exactly one result, so a constant contributes once inside a complex value.
    /// </summary>
    public IEnumerable<PatternValueResult> GetValues(IReadOnlyDictionary<string, List<PatternDomElement>> elements)
    {
        yield return GetValue(elements);
    }
}
