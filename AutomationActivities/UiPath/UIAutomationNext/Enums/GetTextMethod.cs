namespace UiPath.UIAutomationNext.Enums;

/// <summary>
/// How the text of a target is read.
/// </summary>
public enum GetTextMethod
{
    Default,
    Auto,
    None,
    NoText,
    FullText,
    Full,
    Native,
    NativeMethod,
    NativeScrapping,
    Visible,
    TextAttribute,
    InnerText,
    HtmlInnerText,
    HtmlId,
    Accessibility,
    AccessibilityAPI,
    CvText,
}
