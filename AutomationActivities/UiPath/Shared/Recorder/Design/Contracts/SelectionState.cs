/*
 * Six states a selection can be in: initializing, live, paused, closing, cancel requested or busy.
 */
namespace UiPath.Shared.Recorder.Design.Contracts;

internal enum SelectionState
{
    Initializing,
    Live,
    Paused,
    Closing,
    CancelRequested,
    Busy
}
