/*
 * Holds a pattern's actions in five lists of types, anchors, values, framework info and date-time
 * info. Each list starts empty and, having only a getter, is filled by adding to it rather than
 * replacing it.
 */
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

using UiPath.Semantic.Activities.Patterns.Contracts;
using UiPath.Semantic.Activities.Shared.Patterns.Actions;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal class PatternActions
    {
        /// <summary>
        /// Yields attributes from value actions first, then anchor actions. It runs lazily, reading
        /// the lists when enumerated.
        /// </summary>
        public IEnumerable<PatternValueAttribute> GetAttributes()
        {
            var list = SetValues.Cast<IActionAttributes>().Concat(SetAnchors.Cast<IActionAttributes>());
            foreach (var attribute in list)
            {
                foreach (var patternValueAttribute in attribute.GetAttributes())
                {
                    yield return patternValueAttribute;
                }
            }
        }

        public IList<TypeAction> SetTypes { get; } = new List<TypeAction>();
        public IList<AnchorInfo> SetAnchors { get; } = new List<AnchorInfo>();
        public IList<ValueInfo> SetValues { get; } = new List<ValueInfo>();
        public IList<PatternFrameworkInfo> SetFrameworkInfo { get; } = new List<PatternFrameworkInfo>();
        public IList<PatternDateTimeInfo> SetDateTimeInfo { get; } = new List<PatternDateTimeInfo>();
    }
}
