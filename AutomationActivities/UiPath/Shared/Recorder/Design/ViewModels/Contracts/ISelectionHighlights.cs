/*
 * Exposes a sequence of highlight control view models.
 */
using System.Collections.Generic;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface ISelectionHighlights
{
    IEnumerable<IHighlightControlViewModel> HighlightControls { get; }
}
