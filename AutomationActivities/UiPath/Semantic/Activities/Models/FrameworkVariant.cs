namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// The framework variant numbers that the page elements of SAP tables carry (1 Fiori, 2 WebGui,
/// 3 SuccessFactors, as SapSystem numbers them).
/// </summary>
internal static class FrameworkVariant
{
    public const int SAP_Fiori = 1;
    public const int SAP_WebGUI = 2;
    public const int SAP_SuccessFactor = 3;
}
