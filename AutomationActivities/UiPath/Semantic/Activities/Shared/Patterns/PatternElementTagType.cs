namespace UiPath.Semantic.Activities.Shared.Patterns;

/// <summary>
/// Html for page tags; the vendor tags of a pattern name Array or Any, parsed by name.
/// </summary>
internal enum PatternElementTagType
{
    Html,
    Array,
    Any,
}
