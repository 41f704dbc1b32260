/*
 * Reasons execution paused: unknown, user request, or a line-item save or create error.
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum PauseReason
{
    Unknown,
    UserRequest,
    SaveLineItemError,
    CreateLineItemError
}
