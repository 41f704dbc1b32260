using System;
using System.Drawing;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts
{
    /// <summary>
    /// The region being dragged; IsValid once it is large enough to be selected.
    /// </summary>
    internal class RegionSelectionChangedEventArgs : EventArgs
    {
        public RegionSelectionChangedEventArgs(RectangleF region, bool isValid)
        {
            Region = region;
            IsValid = isValid;
        }

        public RectangleF Region { get; }

        public bool IsValid { get; }
    }
}
