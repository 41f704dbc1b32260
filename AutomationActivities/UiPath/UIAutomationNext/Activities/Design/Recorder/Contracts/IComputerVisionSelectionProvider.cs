/*
 * Declares the computer-vision side of element selection in the recorder. It covers refreshing a
 * CV cache for a selection context, listing detected element rectangles, resolving an element at a
 * point or in a region, and reading text in an area. Each context-bound call receives the
 * IDriverDescriptorProvider as a parameter. The CVRuntimeCache returned by GetCvAppCacheAsync is
 * the same type that GetComputerVisionElementInRegion consumes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.CV;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts
{
    internal interface IComputerVisionSelectionProvider
    {
        /// <summary>
        /// Synchronous. It takes the driver's element at the point together with the point itself,
        /// and returns one IElementInfo.
        /// </summary>
        IElementInfo GetDriverOrComputerVisionElementAtPosition(ElementType elementType, SelectorStrategy strategy, Point point, IElementInfo driverElement, ISelectionContext context, IProgressCallback callback, IDriverDescriptorProvider provider);

        Task<ComputerVisionRefreshResponse> EnsureCVCacheAsync(ISelectionContext context, IProgressCallback callback, ISelectionSessionData sessionData, bool forceRefresh, IDriverDescriptorProvider provider, CancellationToken token);

        Task<IEnumerable<Rectangle>> GetAllElementsAsync(ISelectionContext context, IProgressCallback callback, ISelectionSessionData sessionData, IDriverDescriptorProvider driverDescriptorProvider, CancellationToken token);

        /// <summary>
        /// Works only on a cache passed in, with no context or token, so a cache must be obtained
        /// first, for example from GetCvAppCacheAsync.
        /// </summary>
        CvElementSelectionResult GetComputerVisionElementInRegion(CVRuntimeCache cvCache, Rectangle region);

        Task<WordInfoModel> GetTextByAreaAsync(IElementInfo original, RectangleF area, IDriverDescriptorProvider provider, CancellationToken token);

        Task<CVRuntimeCache> GetCvAppCacheAsync(IDescriptorElement application, Rectangle region, ISelectionContext context, IDriverDescriptorProvider driverDescriptorProvider, CancellationToken token);

    }
}
