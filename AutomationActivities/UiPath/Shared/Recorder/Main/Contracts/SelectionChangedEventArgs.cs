using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.Shared.Recorder.Design.Contracts;

namespace UiPath.Shared.Recorder.Main.Contracts
{
    internal class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(ISelectionData selectionData)
        {
            SelectionData = selectionData;
        }

        public ISelectionData SelectionData { get; }

        /// <summary>The elements of every application of the selection, as they stand after the change.</summary>
        public IEnumerable<IElementInfo> ElementSelectionChanges =>
            SelectionData?.Selection?.SelectMany(application => application.Elements) ?? Enumerable.Empty<IElementInfo>();

        /// <summary>Whether the handler took the change in; a handler that refuses it sets false.</summary>
        public bool ProcessSelectionChanges { get; set; } = true;
    }
}
