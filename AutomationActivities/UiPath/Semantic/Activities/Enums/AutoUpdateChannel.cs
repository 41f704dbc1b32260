/*
 * Update channels numbered 0 to 3, with None as the zero default.
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum AutoUpdateChannel
{
    None,
    Alpha,
    Beta,
    Stable
}
