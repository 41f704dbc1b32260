/*
 * Finds PDF viewer definitions by process name, ignoring case.
 */
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Extensions;

internal static class PdfViewerDefinitionsExtensions
{
    public static IEnumerable<PdfViewerDefinition> GetByApp(this PdfViewerDefinitions definitions, string processName)
    {
        // A null definitions object or a null list yields an empty sequence, so
        // ShouldInferPdfFilePath then returns false.
        return definitions?.Definitions?.Where(v => v.App.Equals(processName, System.StringComparison.OrdinalIgnoreCase)) ?? Enumerable.Empty<PdfViewerDefinition>();
    }

    public static bool ShouldInferPdfFilePath(this PdfViewerDefinitions definitions, string processName)
    {
        // True when any matching definition asks for the PDF file path to be inferred.
        return definitions.GetByApp(processName).Any(v => v.InferPdfFilePath);
    }
}
