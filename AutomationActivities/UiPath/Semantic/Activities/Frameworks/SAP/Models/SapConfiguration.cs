namespace UiPath.Semantic.Activities.Frameworks.SAP.Models;

/// <summary>
/// The SAP settings that the server configuration gives (key SAPConfig): the matching data of each
/// SAP variant and the table settings of Fiori, SuccessFactors and WebGui pages.
/// </summary>
internal class SapConfiguration
{
    public SapMatchData[] MatchData { get; set; }

    public SAPFioriTableConfig FioriTableConfig { get; set; }

    public SAPSuccessFactorsTableConfig SuccessFactorsTableConfig { get; set; }

    public SAPWebGuiTableConfig WebGuiTableConfig { get; set; }
}
