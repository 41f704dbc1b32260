/*
 * Contract reading one value or many from pattern DOM elements grouped by string key, and listing
 * its PatternValueAttribute entries.
 */
using System.Collections.Generic;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal interface IPatternValue
    {
        PatternValueResult GetValue(IReadOnlyDictionary<string, List<PatternDomElement>> elements);

        IEnumerable<PatternValueResult> GetValues(IReadOnlyDictionary<string, List<PatternDomElement>> elements);

        IEnumerable<PatternValueAttribute> GetAttributes();
    }
}
