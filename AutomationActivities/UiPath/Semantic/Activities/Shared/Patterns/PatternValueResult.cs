/*
 * A pattern value's result: a string or a matched node.
 */
namespace UiPath.Semantic.Activities.Shared.Patterns;

internal readonly struct PatternValueResult
{
    public string StringResult { init; get; }
    public PatternDomElement NodeResult { init; get; }
}
