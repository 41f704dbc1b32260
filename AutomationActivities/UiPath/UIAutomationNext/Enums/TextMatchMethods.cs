using System;

namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// The ways in which two texts may be found to match.
    /// </summary>
    [Flags]
    public enum TextMatchMethods
    {
        None = 0,
        Fuzzy = 1,
        Semantic = 2,
    }
}
