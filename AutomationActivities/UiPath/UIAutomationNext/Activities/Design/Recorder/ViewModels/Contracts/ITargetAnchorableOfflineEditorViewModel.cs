/*
 * Contract for an offline target-anchorable editor view model that is also a selection editor view
 * model.
 */
using System.Collections.Generic;

using UiPath.UIAutomationNext.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts
{
    using Shared = UiPath.Shared.Recorder.Design.Contracts;

    internal interface ITargetAnchorableOfflineEditorViewModel : ITargetAnchorableEditorViewModel, ISelectionEditorViewModel
    {
        /// <summary>
        /// It is set up from an ITargetAnchorable.
        /// </summary>
        void Initialize(ITargetAnchorable target);
        /// <summary>
        /// targetApp defaults to null, so callers may leave it out.
        /// </summary>
        IEnumerable<Shared.IElementInfo> GetElements(ITargetApp targetApp = null);
    }
}
