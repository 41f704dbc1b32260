using System;
using System.Drawing;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts
{
    /// <summary>
    /// A highlight being resized by the user, with the region it is dragged to.
    /// </summary>
    internal class HighlightResizingEventArgs : EventArgs
    {
        public HighlightResizingEventArgs(IHighlightControlViewModel highlight, RectangleF region)
        {
            Highlight = highlight;
            Region = region;
        }

        public IHighlightControlViewModel Highlight { get; }

        public RectangleF Region { get; }
    }
}
