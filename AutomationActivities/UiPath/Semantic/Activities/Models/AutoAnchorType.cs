/*
 * Anchor-finding methods. None is zero, the default for unset values.
 */
namespace UiPath.Semantic.Activities.Models;

internal enum AutoAnchorType
{
    None = 0,
    DOM,
    Relations,
    Geometric,
    Anchor2Relation,
    CV,
    Parent,
    Left
}
