/*
 * Carries the options for one DOM-based schema extraction. It holds the indicated element, an
 * optional framework and node type, and flags that turn table, anchor, detection and collection
 * steps on or off, most of them enabled by default. Most members are init-only, but the context
 * and form-root collection, field-state, session and text-node flags use set, so they can change
 * after the request is built.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Models;

internal record ExtractDOMRequest : IExtractSchemaRequest
{
    #region Properties
    public IndicateElementData IndicateData { get; init; }
    public DOMFrameworkType? FrameworkType { get; init; }
    /// <summary>
    /// A plain uint, unlike the nullable framework and node types, so it reads as 0 when not
    /// assigned.
    /// </summary>
    public uint FrameworkVarint { get; init; }
    public DOMExtractionNodeType? ExtractionNodeType { get; init; }

    public bool ExtractCVTables { get; init; } = true;
    public bool ExtractFrameworkTables { get; init; } = true;

    public bool EnableDOMRelationsAnchors { get; init; } = true;
    public bool EnableGeometricAnchors { get; init; } = true;
    public bool EnableCVElementDetection { get; init; } = true;
    public bool EnableTopLayerDetection { get; init; } = true;
    public bool EnableContextNodesCollection { get; set; } = true;
    public bool EnableFormRootNodesCollection { get; set; } = true;

    /// <summary>
    /// Both default to null, so no recovery cache or debugger scope is attached unless the caller
    /// supplies one.
    /// </summary>
    public DOMRecoveryCache? RecoveryCache { get; init; } = null;

    public IBrowserDebuggerScope? DebuggerScope { get; init; } = null;

    public ElementDefinitionMatchMode ElementDefinitionMatchMode { get; init; } = ElementDefinitionMatchMode.Precise;

    public bool EnableFieldStateExtraction { get; set; } = false;

    /// <summary>
    /// By default there is no previous session id and session history is off.
    /// </summary>
    public string? PreviousSessionId { get; set; } = null;
    public bool EnableSessionHistory { get; set; } = false;

    public bool EnableTextNodes { get; set; } = true;

    public bool EnableAds { get; init; } = false;
    #endregion
}
