/*
 * Field states. Unknown is zero and therefore the default value.
 */
namespace UiPath.Semantic.Activities.Execution.Engine.Models;

internal enum FieldState
{
    Unknown,
    Ok,
    Disabled,
    Invalid,
    Missing,
    NotExecuted
}
