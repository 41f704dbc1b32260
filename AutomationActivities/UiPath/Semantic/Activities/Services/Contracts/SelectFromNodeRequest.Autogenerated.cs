/*
 * Bundles the inputs for selecting from a UI node: the node and its app node, the input type, a
 * region-select flag, an optional screenshot and area, and the operation.
 */
using System.Drawing;
using UiPath.Semantic.Activities.Enums;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal partial record SelectFromNodeRequest
{
    public IUiNodeX Node { get; init; }

    public IUiNodeX AppNode { get; init; }

    public SingleInputType SingleInputType { get; init; }

    /// <summary>
    /// Derived, so it cannot be set separately: true for any input type except None.
    /// </summary>
    public bool IsTextBox { get => SingleInputType != SingleInputType.None; }

    public bool IsRegionSelect { get; init; }

    public string ScreenshotBase64 { get; init; }

    public Rectangle? ScreenshotArea { get; init; }

    public bool EnableApplicationIconCollection { get; init; } = true;

    public global::UiPath.Semantic.Activities.Enums.Operation Operation { get; init; }
}
