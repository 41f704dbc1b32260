namespace UiPath.UIAutomationNext.Enums;

/// <summary>
/// What kind of target a descriptor holds.
/// </summary>
public enum TargetType
{
    Uninitialized,
    Unknown,
    Element,
    SelectorBased,
    Fuzzy,
    Full,
    Anchor,
    Image,
    ImageBased,
    ComputerVision,
    Cv,
    Native,
    NativeText,
    Text,
    Semantic,
    Scraping,
    Mobile,
}
