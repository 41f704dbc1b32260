using UiPath.UIAutomationNext.Models.CV;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Analyzes images with computer vision at run time, reusing the analysis of an image it has
    /// seen when the request allows it.
    /// </summary>
    internal interface ICVRuntimeService
    {
        Task<CVRuntimeCache> GetAsync(CVRuntimeRequest request, CancellationToken token);
    }
}
