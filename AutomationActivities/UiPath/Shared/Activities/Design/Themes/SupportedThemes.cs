/*
 * Holds the names of the two supported themes, Light and Dark.
 */
#pragma warning disable CA1707

namespace UiPath.Shared.Activities.Design.Themes
{
    internal static class SupportedThemes
    {
        public const string Light = "Light";
        public const string Dark = "Dark";
    }
}
