using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;

namespace UiPath.Semantic.Activities.Frameworks.SAP.Models;

/// <summary>
/// What the SAP extraction learned of a table: its cells and column labels.
/// </summary>
internal class SAPTableFrameworkInfo : IDOMFrameworkInfo
{
    public DOMTableData TableData { get; set; }
}
