/*
 * Options passed to ISelection.SelectAsync: switches for auto close, snapshots, empty selections,
 * the helper, anchors, the action picker and region selection, plus modes, element types, and the
 * applications and elements involved.
 */
using System.Collections.Generic;
using UiPath.Shared.Recorder.Design.Contracts;

namespace UiPath.Shared.Recorder.Main.Contracts
{
    internal interface ISelectionOptions
    {
        bool AutoClose { get; }

        bool IsSelectionSnapshotRequired { get; }

        bool AllowEmptySelection { get; }

        /// <summary>
        /// A few options, such as this one, also have setters so they can be changed after
        /// creation; most are read-only.
        /// </summary>
        bool AllowRightClickSelection { get; set; }

        bool CheckOutOfViewElements { get; set; }

        bool EnableHelper { get; }

        bool EnableHighlightOptions { get; set; }

        SelectionPointOptions PointOptions { get; }

        SelectionRenderOptions RenderOptions { get; }

        bool SnapWindows { get; }

        bool EnableChangeAnchor { get; }

        bool EnableAddAnchor { get; }

        bool EnableActionPicker { get; }

        bool EnableRegionSelectionOnDrag { get; }

        bool EnableIdleElementsRegionSelection { get; }

        bool EnableApplicationRegionSelection { get; }

        bool IsOkCancelEmbedded { get; }

        bool IsOkButtonEnabled { get; set; }

        bool AutoShowEdit { get; }

        bool IsTopMostEnabled { get; }

        int AnchorLimit { get; }

        SelectionMode SelectionMode { get; set; }

        SelectionMousePassthroughMode MousePassthroughMode { get; set; }

        SelectionMouseWheelMode MouseWheelMode { get; set; }

        /// <summary>
        /// ElementTypes is a flags value, so All combines Target and Anchor as 3.
        /// </summary>
        SelectionElementTypes ElementTypes { get; }

        IEnumerable<IDescriptorElement> Applications { get; }

        IEnumerable<IElementInfo> Elements { get; }
    }
}
