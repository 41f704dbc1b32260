/*
 * Output of a UI task: the result text and its execution trace.
 */
namespace UiPath.Semantic.Activities.Models;

internal class UITaskResult
{
    public string Result { get; init; }

    public string ExecutionTrace { get; init; }
}
