/*
 * Defines two event messages, each tagged with a request-type string, carrying a match index and a
 * raw-editor flag, plus an immutable selector editor result built only through its factories.
 */
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Models;

[RequestType("updateSelectedMatchIndex.event")]
internal record UpdateSelectedMatchIndexEvent(int Index);

[RequestType("toggleRawEditor.event")]
internal record ToggleRawEditorEvent(bool Value);

internal record SelectorEditorResult
{
    private SelectorEditorResult(string selector, SelectorType selectorType, bool isSuccessful)
    {
        Selector = selector;
        SelectorType = selectorType;
        IsSuccessful = isSuccessful;
    }

    public static SelectorEditorResult Success(string selector, SelectorType selectorType) =>
        new(selector, selectorType, true);

    /// <summary>
    /// A failure carries a null Selector and SelectorType.None, so read IsSuccessful before using
    /// either.
    /// </summary>
    public static SelectorEditorResult Fail() => new(default, SelectorType.None, false);

    public string Selector { get; }
    public bool IsSuccessful { get; }
    public SelectorType SelectorType { get; }
}
