/*
 * Event signature whose sender is typed as the highlight control view model instead of object.
 */
namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal delegate void HighlightControlEventHandler(IHighlightControlViewModel sender, EventArgs e);
