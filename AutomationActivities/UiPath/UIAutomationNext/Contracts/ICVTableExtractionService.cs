using System.Data;
using UiPath.UIAutomationNext.Models.CV;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Reads the cells of a table that computer vision found into a data table.
    /// </summary>
    internal interface ICVTableExtractionService
    {
        DataTable ExtractTable(CVExtractTableRequest request);
    }
}
