namespace UiPath.UIAutomationNext.Enums;

/// <summary>
/// How visible an element must be to be found.
/// </summary>
public enum NElementVisibility
{
    None,
    Interactive,
    Visible,
    Visibility,
    Available,
    Enabled,
    Partial,
    Full,
    FullSelectorOnly,
    All,
    ON_SCREEN,
}
