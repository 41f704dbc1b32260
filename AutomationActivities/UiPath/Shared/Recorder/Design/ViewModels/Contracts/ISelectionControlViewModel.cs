/*
 * Mouse hit-testing and input contract that highlights, offset points and popups share, plus
 * opacity.
 */
using System.Drawing;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface ISelectionControlViewModel
{
    double Opacity { get; }

    InputPriority GetInputPriority(Point mousePosition);

    void MouseMove(Point mousePosition);

    bool MouseClick(Point mousePosition);

}
