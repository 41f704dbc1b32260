namespace UiPath.Semantic.Activities.Frameworks.SAP.Models;

/// <summary>
/// Table settings of Fiori pages.
/// </summary>
internal class SAPFioriTableConfig : SAPFioriSharedTableConfig
{
}
