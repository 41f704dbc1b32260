/*
 * Base for text transformations: each subclass fixes its TransformationType at construction and
 * rewrites a string in Apply.
 */
namespace UiPath.Semantic.Activities.Shared.Patterns.Contracts;

internal abstract class BaseTransformation(TransformationType type)
{
    public TransformationType Type { get; } = type;
    public abstract string Apply(string text);
}
