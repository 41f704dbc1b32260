/*
 * Transformation kinds: none, or one based on a regex.
 */
using System.Runtime.CompilerServices;

namespace UiPath.Semantic.Activities.Shared.Patterns.Contracts
{
    internal enum TransformationType
    {
        None,
        Regex
    }
}
