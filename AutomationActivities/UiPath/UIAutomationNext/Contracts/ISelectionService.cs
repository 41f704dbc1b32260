using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.CV;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// What the selection screens read of the application being indicated: where a node is, a
    /// capture of the screen and the text on it.
    /// </summary>
    internal interface ISelectionService
    {
        /// <summary>
        /// The node's area on the screen; null when it has none.
        /// </summary>
        Rectangle? GetPosition(IUiNodeX node);

        Bitmap GetScreenshot(Rectangle screenArea);

        /// <summary>
        /// The selector model of the text; false, with no model, when the text is no selector.
        /// </summary>
        bool TryCreateSelector(string selector, out SelectorModel model);

        /// <summary>
        /// The selector model of a fuzzy selector's text.
        /// </summary>
        SelectorModel GetFuzzySelector(string fuzzySelector);

        /// <summary>
        /// The words that OCR reads in the image.
        /// </summary>
        Task<ScrapeResultModel> ScrapeAsync(Image image, CancellationToken token);

        /// <summary>
        /// The words that the application holds as text, in screen coordinates.
        /// </summary>
        Task<ScrapeResultModel> ScrapeNativeAsync(IUiNodeX application, CancellationToken token);

        /// <summary>
        /// How alike the two images are, from 0 to 1.
        /// </summary>
        double CompareImages(Bitmap first, Bitmap second);

        IUiNodeX GetParent(IUiNodeX node);

        UIElementType GetUIElementType(IUiNodeX node);

        /// <summary>
        /// The nodes below the parent that the partial selector finds.
        /// </summary>
        Task<IEnumerable<IUiNodeX>> GetDescendantsAsync(IUiNodeX parent, string partialSelector, CancellationToken token);

        /// <summary>
        /// Gives the node the short timeout of the selection screens.
        /// </summary>
        void SetDesignTimeTimeout(IUiNodeX node);

        /// <summary>
        /// Like GetPosition, without the checks that make it exact.
        /// </summary>
        Rectangle? GetPositionSlim(IUiNodeX node);

        Task<T> GetAttributeAsync<T>(IUiNodeX node, UiNodeAttribute attribute);

        Task<int> GetIntAttributeAsync(IUiNodeX node, UiNodeAttribute attribute);

        /// <summary>
        /// The activities that can act on the element; null for an element that any can.
        /// </summary>
        Task<SelectionActivityType[]> GetSupportedActivityTypesAsync(UiPath.Shared.Recorder.IDescriptorElement element);

        Task<bool> AreEqualAsync(IUiNodeX node, IUiNodeX otherNode);

        /// <summary>
        /// The node that the activity acts on, inferred from the one indicated.
        /// </summary>
        Task<IUiNodeX> InferUiNode(IUiNodeX node, SelectionActivityType activityType, CancellationToken token);

        Task<SelectorModel> GetSelectorAsync(IUiNodeX node);

        /// <summary>
        /// False for a selector of an application that the project cannot run in, as a portable one.
        /// </summary>
        bool IsValidApplication(SelectorModel selector);

        bool IsRemoteDesktopOrApplication(SelectorModel selector);

        Task<bool> IsMDIChildAsync(IUiNodeX node);

        /// <summary>
        /// The selector split into the scope of its application window and the rest; an MDI child
        /// keeps its own window in the scope.
        /// </summary>
        ScopedSelectorModel GetScopedSelector(SelectorModel selector, bool isMDIChild);

        Task<UIElementType> GetUIElementTypeAsync(IUiNodeX node);

        TargetSearchSteps GetSearchSteps(SelectionActivityType activityType, TargetType targetType, bool isTarget);

        Task<Rectangle?> GetPositionAsync(IUiNodeX node);

        Task<Rectangle?> GetClientPositionAsync(IUiNodeX node);

        bool IsSilverlight(string selector);

        bool IsExcel(string selector);

        Task<string> GetAttributeAsync(IUiNodeX node, UiNodeAttribute attribute);

        Task<ISelectItemInfo> GetSelectItemInfoAsync(IUiNodeX node);

        /// <summary>
        /// The native events that the node raises, for an event trigger.
        /// </summary>
        Task<string[]> GetNativeEventsAsync(IUiNodeX node);

        Task<bool> IsAttributeSupportedAsync(IUiNodeX node, UiNodeAttribute attribute);

        /// <summary>
        /// What computer vision finds on the request's image.
        /// </summary>
        Task<CVRuntimeCache> GetComputerVisionResultAsync(CVRuntimeRequest request, CancellationToken token);

        /// <summary>
        /// The element of the computer vision result that covers the area, in its application's
        /// window; null when none does.
        /// </summary>
        CvElementInfo GetCvElementInfo(CVRuntimeCache cvResult, Rectangle absoluteRegion, Rectangle designTimeRegion);

        Task<IGetTextResult> GetTextAsync(GetTextRequest request, CancellationToken token);

        /// <summary>
        /// The attributes of the tag that a fuzzy selector may add.
        /// </summary>
        IEnumerable<UiNodeAttribute> GetFuzzySelectorAttributes(string tag);

        /// <summary>
        /// The attributes of the tag that hold the element's text.
        /// </summary>
        IEnumerable<UiNodeAttribute> GetTextAttributes(string tag);

        /// <summary>
        /// The fuzzy selector with the text checks of the text read by the method.
        /// </summary>
        SelectorModel AddFuzzyChecks(SelectorModel fuzzySelector, GetTextMethod textMethod, string text);

        Task<string> GetFriendlyNameAsync(IUiNodeX node);
    }
}
