using System;
using System.Drawing;

namespace UiPath.Shared.Recorder.Design.Windows.Contracts
{
    internal class WindowSizeChangedEventArgs : EventArgs
    {
        public WindowSizeChangedEventArgs(SizeF size)
        {
            Size = size;
        }

        public SizeF Size { get; }
    }
}
