/*
 * Window that raises size-change events and exposes whether the user is resizing it, with its own
 * change event.
 */
using System;

namespace UiPath.Shared.Recorder.Design.Windows.Contracts
{
    internal interface IResizableWindow : IWindow
    {
        event EventHandler<WindowSizeChangedEventArgs> WindowSizeChanged;

        event EventHandler IsUserResizingChanged;

        bool IsUserResizing { get; set; }
    }
}
