/*
 * Classifies a message as information, warning, question or error.
 */
namespace UiPath.Shared.Recorder.Design.Contracts;

internal enum MessageLevel
{
    Information,
    Warning,
    Question,
    Error
}
