/*
 * Control-level view model of the action picker. It links to its window view model, the control it
 * drives, a highlight and region info, and receives click, mouse-down and mouse-up input.
 * IsVisible, Hide and VisibilityChanged form its visibility surface, and IsMouseOver lets a caller
 * test a cursor point.
 */
using System;

using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;

using UiPath.Shared.Activities.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface IActionPickerControlViewModel : IBaseViewModel
{
    event EventHandler VisibilityChanged;

    /// <summary>
    /// IWindowBuilder.CreateActionPickerWindow takes this control view model and returns the window
    /// view model. Both sides expose Click and Close.
    /// </summary>
    IActionPickerWindowViewModel WindowViewModel { get; set; }

    ISelectionControl Control { get; set; }

    IHighlightControlViewModel Highlight { get; set; }

    IRegionInfo RegionInfo { get; set; }

    int DropShadowSize { get; }

    bool IsVisible { get; }

    bool IsPinned { get; }

    void Hide();

    void Click(MouseInputEventArgs args);

    void Close();

    void MouseDown(MouseInputEventArgs args);

    void MouseUp(MouseInputEventArgs args);

    bool IsMouseOver(System.Drawing.Point cursorPosition);
}
