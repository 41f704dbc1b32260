/*
 * Builds a TypeInto with only the shared TargetActivityFactory defaults.
 */
namespace UiPath.Core.Activities.Design
{
    public sealed class TypeIntoFactory : TargetActivityFactory<TypeInto>
    {
    }
}
