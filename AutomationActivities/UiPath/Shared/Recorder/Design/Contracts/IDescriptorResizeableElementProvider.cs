/*
 * Lets a descriptor control element resizing: it picks the resize mode, adjusts each intermediate
 * rectangle, and turns the final rectangle into selection changes.
 */
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal interface IDescriptorResizeableElementProvider
    {
        /// <summary>
        /// Returns the rectangle to show, given the original element and the current and desired
        /// bounds.
        /// </summary>
        Task<RectangleF> ElementResizingAsync(IElementInfo original, RectangleF current, RectangleF desired);

        Task<ISelectionChanges> ElementResizeCompletedAsync(
            IElementInfo resized,
            RectangleF current,
            ISelectionContext context,
            IProgressCallback progressCallback,
            CancellationToken token);

        ElementResizeMode GetElementResizeMode(IElementInfo element);
    }
}
