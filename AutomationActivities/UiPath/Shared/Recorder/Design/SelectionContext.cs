/*
 * Holds the inputs of a selection session: applications, elements, idle elements, the enabled
 * element types and the anchor mode. All three collections may be null.
 */
using System.Collections.Generic;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.Shared.Recorder.Design;

internal class SelectionContext : ISelectionContext
{
    /// <summary>
    /// One shared instance with every property at its default.
    /// </summary>
    public static readonly ISelectionContext Empty = new SelectionContext();

    public IReadOnlyCollection<IDescriptorElement>? Applications { get; set; }
    public IReadOnlyCollection<IElementInfo>? Elements { get; set; }
    public IReadOnlyCollection<IIdleElementInfo>? IdleElements { get; set; }
    public SelectionElementTypes EnabledElementTypes { get; set; }
    public AnchorMode AnchorMode { get; set; }
}
