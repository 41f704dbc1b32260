/*
 * Immutable snapshot of a selected window: its UI node and application node, screen area, handle,
 * title and URL, with a result code that defaults to Success.
 */
using System.Drawing;

using UiPath.Semantic.Activities.Enums;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Models;

internal class ActiveWindowData
{
    public IUiNodeX Node { get; init; }
    public IUiNodeX ApplicationNode { get; init; }
    public Rectangle? AreaOnScreen { get; init; }
    public SpecializedApp SpecializedApp { get; init; }
    public nint WindowHandle { get; init; }
    public SelectionResultCode ResultCode { get; init; } = SelectionResultCode.Success;
    public SingleInputType SingleInputType { get; init; }
    /// <summary>
    /// This is true for any input type other than None, so any single-input element counts as a
    /// text box.
    /// </summary>
    public bool IsTextBox => SingleInputType != SingleInputType.None;
    public bool IsFromFocus { get; init; }
    public string Title { get; init; }
    public string Url { get; init; }
}
