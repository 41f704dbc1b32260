using System.Collections.Generic;

namespace UiPath.Shared.Anchor2.ElementMatches
{
    /// <summary>
    /// One candidate of a search: an element for the target and one for each anchor.
    /// </summary>
    public class TargetElementMatches<TTarget, TSearchStep>
    {
        public TargetElementMatch<TTarget, TSearchStep> Target { get; set; }

        public IReadOnlyList<TargetElementMatch<TTarget, TSearchStep>> Anchors { get; set; }
    }
}
