namespace UiPath.UIAutomationNext.Enums;

/// <summary>
/// The icons of the package's resource dictionaries, by their key.
/// </summary>
internal enum ActivityIcon
{
    UnifiedTarget,
}
