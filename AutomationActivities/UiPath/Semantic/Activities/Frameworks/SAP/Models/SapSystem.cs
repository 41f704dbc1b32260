namespace UiPath.Semantic.Activities.Frameworks.SAP.Models;

/// <summary>
/// The SAP user interface that a page element belongs to, as its framework variant number tells;
/// Unknown (0) for elements of no SAP interface.
/// </summary>
internal enum SapSystem
{
    Unknown = 0,
    Fiori = 1,
    WebGui = 2,
    SuccessFactors = 3
}
