/*
 * Source of a field state: Generic (the default, zero) or Framework.
 */
namespace UiPath.Semantic.Activities.Execution.Engine.Models;

internal enum FieldStateSource
{
    Generic,
    Framework
}
