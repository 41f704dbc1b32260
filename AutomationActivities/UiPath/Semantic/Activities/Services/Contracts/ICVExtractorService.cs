/*
 * Extends the ComputerVisionRequest schema extractor with asynchronous retrieval of IWordInfo
 * words for a ComputerVisionOCRRequest.
 */
using UiPath.Semantic.Activities.Models;
using UiPath.Shared.Text;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface ICVExtractorService : IExtractor<ComputerVisionRequest>
{
    Task<IWordInfo[]> GetWordsAsync(ComputerVisionOCRRequest request, CancellationToken token);
}
