/*
 * Combines several pattern values into one string, either by joining their string results with
 * spaces or by stripping each later result in turn from the first.
 */
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;

using UiPath.Semantic.Activities.Extensions;

namespace UiPath.Semantic.Activities.Shared.Patterns;

internal record PatternComplexValue(ComplexValueTransformation Transformation, IList<IPatternValue> Values)
    : IPatternValue
{
    public IEnumerable<PatternValueAttribute> GetAttributes()
    {
        foreach (var value in Values)
            foreach (var attribute in value.GetAttributes())
                yield return attribute;
    }

    public PatternValueResult GetValue(IReadOnlyDictionary<string, List<PatternDomElement>> elementList)
    {
        if (elementList == null) throw new ArgumentNullException(nameof(elementList));

        // Each inner value contributes every result from its GetValues. An inner
        // PatternComplexValue cannot be nested here, because its GetValues throws
        // NotSupportedException. Results that carry only a node contribute null.
        var values = Values
            .SelectMany(v => v.GetValues(elementList))
            .Select(v => v.StringResult);

        return new PatternValueResult
        {
            StringResult = Transformation switch
            {
                ComplexValueTransformation.Difference => DifferenceTransform(values),
                ComplexValueTransformation.Join => JoinTransform(values),
                _ => throw new UnsupportedPatternException($"unsupported transformation {Transformation}")
            }
        };
    }

    public IEnumerable<PatternValueResult> GetValues(IReadOnlyDictionary<string, List<PatternDomElement>> elements)
    {
        throw new NotSupportedException();
    }

    private string JoinTransform(IEnumerable<string> values) => string.Join(" ", values);

    /// <summary>
    /// Seeds with the first value, then passes each later non-null value to RemoveSuffix on the
    /// running result and trims it. For example, if RemoveSuffix drops a matching ending, "12 kg"
    /// followed by "kg" gives "12".
    /// </summary>
    private string DifferenceTransform(IEnumerable<string> values)
    {
        return values
            .Where(v => v != null)
            .Skip(1)
            .Aggregate(values.First(),
                (prev, curr) => prev?.RemoveSuffix(curr)?.Trim());
    }
}
