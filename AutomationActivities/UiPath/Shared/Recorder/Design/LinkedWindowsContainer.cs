/*
 * Keeps two windows stacked, with the bottom window just under the top one and sharing its left
 * edge and width. Moving or resizing the top window repositions the bottom one, and moving or
 * resizing the bottom one changes the top's left and width. The constructor subscribes to both
 * windows. Each side unsubscribes and nulls its field when it closes, and the other side's
 * handlers then return early. While the user is resizing the bottom window, moves driven by the
 * top are suspended, and when resizing ends the bottom snaps back under the top.
 */
using System;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.Shared.Recorder.Design;

internal class LinkedWindowsContainer
{
    private IWindow? _topWindow;
    private IWindow? _bottomWindow;
    /// <summary>
    /// Set only when the bottom window implements IResizableWindow; its IsUserResizing flag gates
    /// the top-driven repositioning.
    /// </summary>
    private IResizableWindow? _bottomResizableWindow;

    public LinkedWindowsContainer(IWindow topWindow, IWindow bottomWindow)
    {
        ConnectToTop(topWindow);
        ConnectToBottom(bottomWindow);
    }

    private void ConnectToTop(IWindow topWindow)
    {
        _topWindow = topWindow;
        topWindow.LocationChanged += TopWindowLocationChanged;
        topWindow.Closed += DisconnectTop;

        // Only a resizable top window reports size changes, so a plain IWindow forwards location
        // changes alone.
        if (topWindow is IResizableWindow resizableTopWindow)
        {
            resizableTopWindow.WindowSizeChanged += TopWindowSizeChanged;
        }
    }

    private void DisconnectTop(object? sender, EventArgs e)
    {
        _topWindow!.LocationChanged -= TopWindowLocationChanged;
        _topWindow.Closed -= DisconnectTop;

        if (_topWindow is IResizableWindow resizableTopWindow)
        {
            resizableTopWindow.WindowSizeChanged -= TopWindowSizeChanged;
        }

        // A null top window makes the bottom-side handlers skip any further changes to it.
        _topWindow = null;
    }

    private void ConnectToBottom(IWindow bottomWindow)
    {
        _bottomWindow = bottomWindow;
        bottomWindow.LocationChanged += BottomWindowLocationChanged;
        bottomWindow.Closed += DisconnectBottom;

        if (bottomWindow is not IResizableWindow resizableBottomWindow)
        {
            return;
        }

        resizableBottomWindow.WindowSizeChanged += BottomWindowSizeChanged;
        resizableBottomWindow.IsUserResizingChanged += BottomIsUserResizingChanged;
        _bottomResizableWindow = resizableBottomWindow;
    }

    private void DisconnectBottom(object? sender, EventArgs e)
    {
        _bottomWindow!.LocationChanged -= BottomWindowLocationChanged;
        _bottomWindow.Closed -= DisconnectBottom;

        if (_bottomResizableWindow != null)
        {
            _bottomResizableWindow.WindowSizeChanged -= BottomWindowSizeChanged;
            _bottomResizableWindow.IsUserResizingChanged -= BottomIsUserResizingChanged;
            _bottomResizableWindow = null;
        }

        _bottomWindow = null;
    }

    private void TopWindowLocationChanged(object? sender, EventArgs e)
    {
        // Example: a top window at Top 100 with Height 40 puts the bottom window at Top 140, with
        // the same Left.
        if (_bottomWindow == null || _bottomResizableWindow?.IsUserResizing == true)
        {
            return;
        }

        _bottomWindow.Left = _topWindow!.Left;
        _bottomWindow.Top = _topWindow.Top + _topWindow.Height;
    }

    private void TopWindowSizeChanged(object? sender, WindowSizeChangedEventArgs e)
    {
        // If the height is unchanged, for example after a width-only resize, nothing is moved. The
        // new top is computed from the height in the event args.
        if (_bottomWindow == null || _bottomResizableWindow?.IsUserResizing == true || Equals(_topWindow!.Height, e.NewSize.Height))
        {
            return;
        }

        _bottomWindow!.Top = _topWindow.Top + e.NewSize.Height;
    }

    private void BottomWindowLocationChanged(object? sender, EventArgs e)
    {
        // The top is updated only when both its width and its left edge differ from the bottom's.
        // If either one already matches, nothing changes.
        if (_topWindow == null || Equals(_topWindow.Width, _bottomWindow!.Width) || Equals(_topWindow.Left, _bottomWindow.Left))
        {
            return;
        }

        // A hidden bottom window never drives the top window.
        if (!_bottomWindow.IsVisible)
        {
            return;
        }

        _topWindow.Left = _bottomWindow.Left;
        _topWindow.Width = _bottomWindow.Width;
    }

    private void BottomWindowSizeChanged(object? sender, WindowSizeChangedEventArgs e)
    {
        if (_topWindow == null || !_bottomWindow!.IsVisible)
        {
            return;
        }

        // Left is copied along with the width, so a resize that shifts the bottom's left edge
        // keeps both windows' edges aligned.
        _topWindow.Left = _bottomWindow.Left;
        _topWindow.Width = e.NewSize.Width;
    }

    private void BottomIsUserResizingChanged(object? sender, EventArgs e)
    {
        // after resizing bottom window user stopped we push top window to original position:
        if (_topWindow != null && !_bottomResizableWindow!.IsUserResizing && !Equals(_bottomWindow!.Top, _topWindow.Top + _topWindow.Height))
        {
            _bottomWindow.Top = _topWindow.Top + _topWindow.Height;
        }
    }

    /// <summary>
    /// double.Epsilon is the smallest positive double, so this is a near-exact comparison. Calls in
    /// this class that pass two doubles resolve to this method, not to object.Equals.
    /// </summary>
    private static bool Equals(double d1, double d2) => Math.Abs(d1 - d2) <= double.Epsilon;
}
