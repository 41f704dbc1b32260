/*
 * View model of a popup window that hosts one selection control as content. Its position is set
 * through SetAbsoluteRegion and its size through ChangeSize, alongside a SizeChanged event.
 */
using System.Drawing;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

using UiPath.Shared.Activities.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface IPopupWindowViewModel : IBaseViewModel, ISelectionControlViewModel
{
    event EventHandler<WindowSizeChangedEventArgs> SizeChanged;

    IWindow Window { get; set; }

    ISelectionControl Content { get; set; }

    bool IsVisible { get; }

    void SetAbsoluteRegion(RectangleF absoluteRegion);

    void ChangeSize(SizeF newSize);
}
