using System;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// The focused element with its application: the process, its window and node, and whether a
/// trigger reported it rather than the focus read now.
/// </summary>
internal class FocusedNodeResult
{
    public IUiNodeX Node { get; init; }

    public string ProcessName { get; init; }

    public SelectionResultCode ResultCode { get; init; }

    public IUiNodeX ApplicationNode { get; init; }

    public IntPtr WindowHandle { get; init; }

    public bool IsTriggerSource { get; init; }
}
