/*
 * Declares the asynchronous calls for designing Object Repository targets. Each call takes one
 * request model and an optional cancellation token. The indicate, edit and editor calls return an
 * ObjectRepositoryDesignResponse, while the two highlight calls return only a Task with no result.
 * The interface sets no order between the calls.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.API.Models.ObjectRepositoryDesigners;

namespace UiPath.UIAutomationNext.API
{
    internal interface IObjectRepositoryAutomationClient
    {
        /// <summary>
        /// The app calls work on a target application, and the anchorable calls below work on an
        /// anchorable target inside it.
        /// </summary>
        Task<ObjectRepositoryDesignResponse> IndicateTargetAppAsync(IndicateTargetAppRequest request, CancellationToken token = default);
        Task<ObjectRepositoryDesignResponse> EditTargetAppAsync(EditTargetAppRequest request, CancellationToken token = default);
        Task<ObjectRepositoryDesignResponse> IndicateTargetAnchorableAsync(IndicateTargetAnchorableRequest indicateTargetAnchorableRequest, CancellationToken token = default);
        Task<ObjectRepositoryDesignResponse> EditTargetAnchorableAsync(EditTargetAnchorableRequest editTargetAnchorableRequest, CancellationToken token = default);

        Task HighlightTargetAppAsync(HighlightRequest request, CancellationToken token = default);

        Task HighlightTargetAnchorableAsync(HighlightRequest request, CancellationToken token = default);

        /// <summary>
        /// The XML editor and the extract-data editor also return a design response, like the
        /// indicate and edit calls.
        /// </summary>
        Task<ObjectRepositoryDesignResponse> ShowXMLEditorAsync(EditXMLRequest request, CancellationToken token = default);

        Task<ObjectRepositoryDesignResponse> ShowEditorExtractDataAsync(EditExtractDataRequest request, CancellationToken token = default);
    }
}
