using System;
using System.Drawing;

namespace UiPath.Shared.Recorder.Design.Windows.Contracts
{
    internal class WindowSizeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The size is in the window's device-independent units.
        /// </summary>
        public WindowSizeChangedEventArgs(SizeF size)
        {
            NewSize = size;
        }

        public SizeF NewSize { get; }
    }
}
