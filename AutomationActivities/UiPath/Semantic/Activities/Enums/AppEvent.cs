/*
 * Application events numbered in declaration order, with Start as the zero default.
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum AppEvent
{
    Start,
    Exit,
    Show,
    Close,
    Minimize
}
