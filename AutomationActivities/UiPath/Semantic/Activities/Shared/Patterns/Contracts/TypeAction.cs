using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Shared.Patterns.Contracts;

/// <summary>
/// Represents an action that targets a node by a pattern id, which assigns a type to the element.
/// </summary>
internal record TypeAction(string Id, UIElementType Type);
