using System;

namespace UiPath.Shared.Recorder.Main.Contracts
{
    /// <summary>
    /// Raised by Stop just before the selection's result is set, with the same data.
    /// </summary>
    internal class SelectionConfirmedEventArgs : EventArgs
    {
        public SelectionConfirmedEventArgs(ISelectionData selectionData)
        {
            SelectionData = selectionData;
        }

        public ISelectionData SelectionData { get; }
    }
}
