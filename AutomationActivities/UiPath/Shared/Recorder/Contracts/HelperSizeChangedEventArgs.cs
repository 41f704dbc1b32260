using System;

namespace UiPath.Shared.Recorder.Contracts
{
    /// <summary>
    /// A resize asked by the helper's content: LeftOffset is where the left edge stands relative to
    /// its start, WidthOffset what to add to the width.
    /// </summary>
    internal class HelperSizeChangedEventArgs : EventArgs
    {
        public HelperSizeChangedEventArgs(double leftOffset, double widthOffset)
        {
            LeftOffset = leftOffset;
            WidthOffset = widthOffset;
        }

        public double LeftOffset { get; }

        public double WidthOffset { get; }
    }
}
