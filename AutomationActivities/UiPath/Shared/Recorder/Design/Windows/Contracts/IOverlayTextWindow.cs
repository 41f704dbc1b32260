/*
 * Window contract for an overlay that shows settable text and reports size changes as
 * System.Drawing sizes.
 */
using System;
using System.Drawing;
using System.Windows.Controls;

using UiPath.Shared.Recorder.Contracts;

using UiPath.Shared.Recorder.Design.Controls.Contracts;

namespace UiPath.Shared.Recorder.Design.Windows.Contracts
{
    internal interface IOverlayTextWindow : IWindow
    {
        event EventHandler<Size> WindowSizeChanged;

        string Text { get; set; }
    }
}
