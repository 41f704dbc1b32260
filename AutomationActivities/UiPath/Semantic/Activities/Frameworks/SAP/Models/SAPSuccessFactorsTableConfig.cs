namespace UiPath.Semantic.Activities.Frameworks.SAP.Models;

/// <summary>
/// Table settings of SuccessFactors pages.
/// </summary>
internal class SAPSuccessFactorsTableConfig : SAPFioriSharedTableConfig
{
}
