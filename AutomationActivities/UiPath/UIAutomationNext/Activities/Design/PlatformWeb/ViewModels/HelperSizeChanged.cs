/*
 * Declares a record carrying two float offsets, width and left, marked
 * "helperResizeRequested.event".
 */
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;

[RequestType("helperResizeRequested.event")]
internal record HelperSizeChanged(float WidthOffset, float LeftOffset);
