namespace UiPath.UIAutomationNext.Enums;

/// <summary>
/// The documentation site that a help link points into.
/// </summary>
public enum DocumentationDomain
{
    ProductDocumentation,
    Studio,
}
