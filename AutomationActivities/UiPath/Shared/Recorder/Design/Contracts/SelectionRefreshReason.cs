/*
 * Names what caused a selection refresh: default, initialization or scrolling.
 */
namespace UiPath.Shared.Recorder.Design.Contracts;

internal enum SelectionRefreshReason
{
    Default,
    Initialize,
    Scroll
}
