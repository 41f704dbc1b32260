/*
 * Two directions; Left and Right are aliases that share Backward's and Forward's values.
 */
namespace UiPath.Semantic.Activities.Calendar.Models;

internal enum CWNavigateDirection
{
    Backward,
    Forward,
    Left = Backward,
    Right = Forward
}
