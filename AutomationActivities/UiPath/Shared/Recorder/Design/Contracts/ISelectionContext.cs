/*
 * Read-only view of a selection session: its applications, its active and idle elements, which
 * element types are enabled, and the anchor mode.
 */
using System.Collections.Generic;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal interface ISelectionContext
    {
        IReadOnlyCollection<IDescriptorElement> Applications { get; }

        IReadOnlyCollection<IElementInfo> Elements { get; }

        IReadOnlyCollection<IIdleElementInfo> IdleElements { get; }

        SelectionElementTypes EnabledElementTypes { get; }

        AnchorMode AnchorMode { get; }
    }
}
