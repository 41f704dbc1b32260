using System.Data;

namespace UiPath.UIAutomationNext.Services.CV
{
    /// <summary>
    /// Reads the cells of a table that computer vision found into a data table.
    /// </summary>
    internal interface ICVTableExtractionService
    {
        DataTable ExtractTable(CVExtractTableRequest request);
    }
}
