/*
 * Same shape as HighlightControlEventHandler; IHighlightControlViewModel uses it for
 * ElementBadgeSizeChanged.
 */
namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal delegate void HighlightElementBadgeEventHandler(IHighlightControlViewModel sender, EventArgs e);
