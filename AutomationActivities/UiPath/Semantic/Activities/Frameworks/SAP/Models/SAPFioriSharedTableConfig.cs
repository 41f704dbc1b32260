namespace UiPath.Semantic.Activities.Frameworks.SAP.Models;

/// <summary>
/// Table settings that Fiori and SuccessFactors pages share: the selectors of the button that adds
/// a row and of the one that opens more rows, tried in order, and the raw SAP types of pop-in rows
/// and pop-in columns. The server configuration fills them; none are set by default.
/// </summary>
internal abstract class SAPFioriSharedTableConfig
{
    public string[] CreateRowSelectors { get; set; }

    public string[] OpenMoreSelectors { get; set; }

    public string PopinValue { get; set; }

    public string PopinColumnValue { get; set; }
}
