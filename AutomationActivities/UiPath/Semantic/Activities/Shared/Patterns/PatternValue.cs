/*
 * Pattern value that reads one element id from a pattern's element map and returns either the
 * matched nodes themselves or a named attribute of each, optionally transformed.
 */
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;

namespace UiPath.Semantic.Activities.Shared.Patterns;

internal record PatternValue(string ElementId) : IPatternValue
{
    public string SourceField { init; get; }

    public BaseTransformation Transformation { init; get; }

    /// <summary>
    /// Reports the element attribute this value reads; a value that returns only nodes reports
    /// none.
    /// </summary>
    public IEnumerable<PatternValueAttribute> GetAttributes()
    {
        if (SourceField != null)
        {
            yield return new PatternValueAttribute(ElementId, SourceField);
        }
    }

    public PatternValueResult GetValue(IReadOnlyDictionary<string, List<PatternDomElement>> elements)
    {
        var result = GetValues(elements);
        // An id that is missing, or that maps to an empty list, produces no results and so leads
        // to this exception.
        if (result.Any())
        {
            return result.First();
        }

        throw new InvalidOperationException(ElementId + " not found in nodes");
    }

    public IEnumerable<PatternValueResult> GetValues(IReadOnlyDictionary<string, List<PatternDomElement>> elements)
    {
        if (elements?.TryGetValue(ElementId, out var nodeExtensionCollection) != true)
            yield break;
        if (nodeExtensionCollection.Count == 0)
            yield break;

        foreach (var node in nodeExtensionCollection)
        {
            // Without SourceField, each node is returned as NodeResult and StringResult stays
            // null.
            if (SourceField == null)
            {
                yield return new PatternValueResult
                {
                    NodeResult = node,
                };
                continue;
            }

            var attributeValue = node.GetAttribute(SourceField);
            // Null attributes skip the transformation and are yielded as null.
            if (attributeValue != null && Transformation != null)
            {
                attributeValue = Transformation.Apply(attributeValue);
            }

            yield return new PatternValueResult
            {
                StringResult = attributeValue,
            };
        }
    }
}
