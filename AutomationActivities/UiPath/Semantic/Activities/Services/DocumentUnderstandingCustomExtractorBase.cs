using System.Net.Http;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// Binds the shared extraction logic to custom extractor requests.
/// </summary>
internal abstract class DocumentUnderstandingCustomExtractorBase : DocumentUnderstandingExtractorBase<DocumentUnderstandingCustomExtractorRequest>, IDocumentUnderstandingCustomExtractorService
{
    /// <summary>
    /// A failed answer of the model's service throws, as any answer of the detection type does.
    /// </summary>
    protected static void EnsureSuccessStatusCode(HttpResponseMessage response, DUModel model, DetectionType detectionType) =>
        response.EnsureSuccessStatusCode(detectionType);
}
