/*
 * State of the region-selection rectangle: its region plus flags for visibility, animation and
 * single-line mode.
 */
using System.Drawing;
using UiPath.Shared.Activities.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface IRegionSelectionViewModel : IBaseViewModel
{
    RectangleF Region { get; set; }

    bool IsVisible { get; set; }

    bool IsAnimated { get; set; }

    bool IsSingleLine { get; set; }
}
