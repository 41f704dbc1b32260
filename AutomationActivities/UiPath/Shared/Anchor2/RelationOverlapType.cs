namespace UiPath.Shared.Anchor2
{
    /// <summary>
    /// How the areas of a target and its anchor share space.
    /// </summary>
    public enum RelationOverlapType
    {
        None,

        /// <summary>They cross without one holding the other.</summary>
        Intersects,

        /// <summary>The anchor lies within the target.</summary>
        Included,

        /// <summary>The target lies within the anchor.</summary>
        Includes
    }
}
