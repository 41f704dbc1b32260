using System.Collections.Generic;
using System.Linq;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// One way to search a target with its anchors: a search step for each of them, in the order
    /// of GetTargetAndAnchors (the target first).
    /// </summary>
    internal class TargetSearchStepKey<TSearchStep>
    {
        public TargetSearchStepKey(IEnumerable<TSearchStep> steps)
        {
            Steps = steps.ToArray();
        }

        public IReadOnlyList<TSearchStep> Steps { get; }

        public override string ToString() => string.Join(", ", Steps);
    }
}
