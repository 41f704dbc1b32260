/*
 * Transformation that returns its input text unchanged, for places where a transformation of type
 * None is required.
 */
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal class BaseTransformationNone : BaseTransformation
    {
        public BaseTransformationNone() : base(TransformationType.None)
        {

        }

        public override string Apply(string text)
        {
            return text;
        }

    }
}
