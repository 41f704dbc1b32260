/*
 * Validation levels, from None (0) through Basic to Strict (2).
 */
namespace UiPath.Semantic.Activities.Enums
{
    internal enum ExecutionValidationOptions
    {
        None,
        Basic,
        Strict
    }
}
