using System;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;

namespace UiPath.Core.Activities.Design.Services.Selection;

/// <summary>
/// The selection provider of the classic UI Automation targets: the core recorder hooks, the
/// designer's controls, and the options of the selection run. The one who creates it disposes it.
/// </summary>
internal interface IUIADescriptorProvider : IDescriptorProviderCore, IDescriptorProviderDesigner, IDisposable
{
    /// <summary>
    /// False skips the confirmation check of the selected elements.
    /// </summary>
    bool IsValidationEnabled { get; set; }

    /// <summary>
    /// Whether the selection may add anchors beside the target.
    /// </summary>
    bool EnableAnchors { get; }

    /// <summary>
    /// Whether the selected element may be edited in place.
    /// </summary>
    bool EnableEdit { get; set; }

    /// <summary>
    /// Whether whole windows, rather than the elements in them, are selected.
    /// </summary>
    bool EnableWindowMode { get; set; }
}
