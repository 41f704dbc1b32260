using System;

namespace UiPath.Shared.Recorder.Main.Contracts
{
    internal class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(ISelectionData selectionData)
        {
            SelectionData = selectionData;
        }

        public ISelectionData SelectionData { get; }
    }
}
