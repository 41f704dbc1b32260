/*
 * Base window contract that most window contracts here extend, with position and size as doubles,
 * topmost and visibility state, lifecycle calls, and events for initialization, moves and closing.
 */
using System;

namespace UiPath.Shared.Recorder.Design.Windows.Contracts
{
    internal interface IWindow
    {
        event EventHandler SourceInitialized;

        event EventHandler LocationChanged;

        event EventHandler Closed;

        bool Topmost { get; set; }

        double Left { get; set; }

        double Top { get; set; }

        double Width { get; set; }

        double Height { get; set; }

        double ActualWidth { get; }

        double ActualHeight { get; }

        bool IsVisible { get; }

        bool IsMouseOver { get; }

        void Show();

        void Hide();

        bool Activate();

        void Close();
    }
}
