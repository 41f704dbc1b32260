/*
 * Attribute allowed only on classes, carrying a pattern name that is exposed read-only through
 * PatternName.
 */
namespace UiPath.Semantic.Activities.Shared.Patterns.Actions;

[AttributeUsage(AttributeTargets.Class)]
internal class PatternCustomActionsAttribute : Attribute
{
    public PatternCustomActionsAttribute(string patternName)
    {
        PatternName = patternName;
    }

    public string PatternName { get; }
}
