/*
 * Range kinds: an Excel range or a page range.
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum RangeType
{
    Excel,
    Page
}
