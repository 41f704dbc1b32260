/*
 * Declares a view model that wraps a settable IWindow, offers show, activate and hide calls, and
 * raises events when the window's size or visibility changes.
 */
using System;
using System.Drawing;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts
{
    internal interface IWindowViewModel
    {
        event EventHandler<WindowSizeChangedEventArgs> SizeChanged;

        event EventHandler VisibilityChanged;

        IWindow Window { get; set; }

        bool IsVisible { get; }

        void Show();

        void Activate();

        void Hide();

        void OnSizeChanged(SizeF size);
    }
}
