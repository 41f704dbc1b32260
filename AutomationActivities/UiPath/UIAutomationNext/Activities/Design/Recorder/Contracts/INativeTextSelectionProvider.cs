/*
 * Declares native-text selection: an async element lookup at a point, a scrape refresh that
 * returns an int, listing of scrape results, and reading text within an area. The int from
 * EnsureNativeScrapingAsync matches the parameter type of
 * ISelectionHelperViewModel.UpdateNativeScrapingResults.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts
{
    internal interface INativeTextSelectionProvider : IService
    {
        Task<IElementInfo> GetElementAtPositionAsync(ElementType elementType, System.Drawing.Point point, ISelectionContext context, IProgressCallback callback, IDriverDescriptorProvider provider, CancellationToken token);

        Task<int> EnsureNativeScrapingAsync(ISelectionContext context, IProgressCallback callback, ISelectionSessionData sessionData, bool forceRefresh, CancellationToken token);

        Task<IEnumerable<ScrapeResultModel>> GetAllNativeTextResultsAsync(ISelectionContext context, IProgressCallback callback, ISelectionSessionData sessionData, bool forceRefresh, CancellationToken token);

        /// <summary>
        /// Same signature as the computer-vision provider's GetTextByAreaAsync, so either provider
        /// can serve an area-text request.
        /// </summary>
        Task<WordInfoModel> GetTextByAreaAsync(IElementInfo original, System.Drawing.RectangleF area, IDriverDescriptorProvider provider, CancellationToken token);
    }
}
