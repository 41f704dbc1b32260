/*
 * Reports whether the mouse is over the offset-point control or over its delete part.
 */
namespace UiPath.Shared.Recorder.Design.Controls.Contracts;

internal interface IOffsetPointControl
{
    bool IsMouseOver { get; }

    bool IsMouseOverDelete { get; }
}
