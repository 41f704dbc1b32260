using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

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
    }
}
