// Stand-in for the computer vision server that analyses images at run time (an outside
// machine-learning server, not here): it detects nothing, so every analysis comes back empty, with
// no elements, tables or words, and with an empty OCR result when OCR was asked for.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.CV;

namespace UiPath.Vision
{
    internal class StandInCVRuntimeService : ICVRuntimeService
    {
        public Task<CVRuntimeCache> GetAsync(CVRuntimeRequest request, CancellationToken token) => Task.FromResult(new CVRuntimeCache
        {
            ScrapeResult = request.AnalysisType.HasFlag(CvAnalysisType.Ocr) ? new ScrapeResultModel(string.Empty, new List<WordInfoModel>()) : null,
        });
    }
}
