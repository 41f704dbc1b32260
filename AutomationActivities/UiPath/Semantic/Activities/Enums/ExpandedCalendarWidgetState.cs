/*
 * States of an expanded calendar widget: None, Rendering or Expanded.
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum ExpandedCalendarWidgetState
{
    None,
    Rendering,
    Expanded
}
