/*
 * Lets a descriptor react when mouse wheel scrolling completes: one member reports whether
 * processing is needed, and the other performs it at the mouse position with the selection context
 * and progress callback.
 */
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Contracts;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal interface IDescriptorMouseWheelAware
    {
        bool MouseWheelCompletedRequiresProcessing();

        Task ProcessMouseWheelCompletedAsync(
            ISelectionContext context,
            IProgressCallback callback,
            Point mousePosition,
            CancellationToken token);
    }
}
