/*
 * Value check outcome. Unknown is zero, so a default-initialized value reads as Unknown.
 */
namespace UiPath.Semantic.Activities.Execution.Engine.Models;

internal enum ValueState
{
    Unknown = 0,
    Ok,
    Invalid
}
