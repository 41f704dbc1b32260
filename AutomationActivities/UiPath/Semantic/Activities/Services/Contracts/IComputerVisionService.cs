/*
 * Declares asynchronous computer-vision analysis of a request and OCR over Base64 images,
 * returning a sequence of IWordInfo arrays.
 */
using UiPath.Semantic.Activities.Models;
using UiPath.Shared.Text;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IComputerVisionService
{
    Task<ComputerVisionAnalysisResult> GetAnalysisAsync(SemaCvAnalysisRequest request, CancellationToken token);

    Task<IEnumerable<IWordInfo[]>> GetOCRAsync(string[] imagesBase64, CancellationToken token);
}
