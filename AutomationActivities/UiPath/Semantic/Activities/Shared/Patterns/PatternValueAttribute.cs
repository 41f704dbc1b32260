/*
 * Pairs an element id with the attribute a pattern value reads.
 */
namespace UiPath.Semantic.Activities.Shared.Patterns;

internal record PatternValueAttribute(string ElementId, string AttributeName) { }
