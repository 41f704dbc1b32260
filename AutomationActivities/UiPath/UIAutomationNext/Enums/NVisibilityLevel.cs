namespace UiPath.UIAutomationNext.Enums;

/// <summary>
/// The type of the value that the driver reports for an element's visibility attribute; the
/// designers name no level of it.
/// </summary>
public enum NVisibilityLevel
{
}
