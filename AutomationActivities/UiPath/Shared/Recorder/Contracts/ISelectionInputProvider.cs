using System;

namespace UiPath.Shared.Recorder.Contracts
{
    /// <summary>
    /// Raw mouse and keyboard input captured while selecting, in screen coordinates.
    /// </summary>
    internal interface ISelectionInputProvider
    {
        event EventHandler<PreviewMouseWheelEventArgs> PreviewMouseWheel;
        event EventHandler<MouseInputWheelEventArgs> MouseWheel;
        event EventHandler<MouseMoveEventArgs> MouseMove;
        event EventHandler<MouseInputEventArgs> MouseDown;
        event EventHandler<MouseInputEventArgs> MouseUp;
        event EventHandler<KeyboardInputEventArgs> KeyDown;
        event EventHandler<KeyboardInputEventArgs> KeyUp;

        bool IsEnabled { get; }

        ProviderCapabilities Capabilities { get; }

        /// <summary>
        /// Read on each hit test: true lets it pass through the overlay windows.
        /// </summary>
        bool IsTransparentSelectionRequired { get; }
    }
}
