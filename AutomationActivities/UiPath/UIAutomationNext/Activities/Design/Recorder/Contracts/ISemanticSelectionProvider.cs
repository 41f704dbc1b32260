/*
 * Declares semantic selection: a synchronous element lookup at a point and an async cache refresh
 * returning a SemanticRefreshResult.
 */
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts
{
    internal interface ISemanticSelectionProvider
    {
        IElementInfo GetElementAtPosition(ElementType elementType, Point point, ISelectionContext context, IProgressCallback callback, IDriverDescriptorProvider provider);

        /// <summary>
        /// Takes the same argument list as the computer-vision provider's EnsureCVCacheAsync.
        /// </summary>
        Task<SemanticRefreshResult> EnsureSemanticCacheAsync(ISelectionContext context, IProgressCallback callback, ISelectionSessionData sessionData, bool forceRefresh, IDriverDescriptorProvider provider, CancellationToken token);
    }
}
