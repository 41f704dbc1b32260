/*
 * HTML table extraction modes: default or accessibility-based. Default is zero.
 */
namespace UiPath.Semantic.Activities.Services;

internal enum HTMLTableExtractorMode
{
    Default,
    AccessibilityBased
}
