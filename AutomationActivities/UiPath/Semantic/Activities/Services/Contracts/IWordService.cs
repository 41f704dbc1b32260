using System.Data;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services.Contracts;

/// <summary>
/// Reads and writes the open Word document: the schema of its selection, the data tables written
/// back into that selection, and its export to PDF. The Word integration hands it in; when none
/// is there, Word documents are not supported.
/// </summary>
internal interface IWordService
{
    bool IsEnabled { get; }

    Task<Schema> GetSchemaBySelectionAsync(IUiNodeX node, CancellationToken token);

    Task WriteSchemaAsync(IUiNodeX node, string selection, DataTable[] dataTables, CancellationToken token);

    Task<string> ExportToPdfAsync(string filePath, CancellationToken token);

    Task<PdfExportResult> ExportToPdfAsync(IUiNodeX applicationNode, CancellationToken token);
}
