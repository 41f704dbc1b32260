#pragma warning disable CA1707

namespace UiPath.Shared.Activities.Design
{
    /// <summary>
    /// The constants used for representing the various studio user profiles.
    /// </summary>
    internal static class StudioProfileKeys
    {
        /// <summary>
        /// Each value equals its field name; keep the two in step when renaming.
        /// </summary>
        internal const string Business = "Business";
        internal const string Development = "Development";
    }
}
