namespace UiPath.Semantic.Activities.Shared.Patterns.Actions;

/// <summary>
/// What a pattern's anchor action sets as the target's anchor: a DOM element or a text.
/// </summary>
internal enum AnchorType
{
    DomElement,
    Text,
}
