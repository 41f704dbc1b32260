using System;

namespace UiPath.Shared.Anchor2
{
    /// <summary>
    /// What a relation between a target and its anchor takes into account: where they lie
    /// (the side of one to the other), how big they are (the gap between their edges rather than
    /// between their centers), and how their edges line up (fields standing as one line).
    /// </summary>
    [Flags]
    public enum PositionFactors
    {
        None = 0,
        Location = 1,
        Size = 2,
        Alignment = 4,
        All = Location | Size | Alignment
    }
}
