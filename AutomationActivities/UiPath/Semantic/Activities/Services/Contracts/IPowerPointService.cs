using System.Data;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services.Contracts;

/// <summary>
/// Reads and writes the open PowerPoint document: the schema of its selection, the data tables written
/// back into that selection, and its export to PDF. The PowerPoint integration hands it in; when none
/// is there, PowerPoint documents are not supported.
/// </summary>
internal interface IPowerPointService
{
    bool IsEnabled { get; }

    Task<Schema> GetSchemaBySelectionAsync(IUiNodeX node, CancellationToken token);

    Task WriteSchemaAsync(IUiNodeX node, string selection, DataTable[] dataTables, CancellationToken token);

    Task<string> ExportToPdfAsync(string filePath, CancellationToken token);

    Task<PdfExportResult> ExportToPdfAsync(IUiNodeX applicationNode, CancellationToken token);
}
