using System;

namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// How a target's text is matched against the texts on the screen. The semantic strategies are
    /// flags that combine; SemanticSearch runs all three.
    /// </summary>
    [Flags]
    public enum TextMatchingStrategy
    {
        None = 0,
        LevenshteinDistance = 1,
        Hierarchy = 2,
        Similarity = 4,
        QaDom = 8,
        SemanticSearch = Hierarchy | Similarity | QaDom
    }
}
