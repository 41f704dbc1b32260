/*
 * Collapsed-region tag for the Actipro editor that holds variable previews, giving each one's
 * bounds and making it visible.
 */
using ActiproSoftware.Text.Tagging;
using System.Collections.Generic;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.VariableAwareEditor.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Contracts
{
    internal interface IVariablePreviewTag : ICollapsedRegionTag
    {
        System.Windows.Rect GetBounds(IVariablePreviewViewModel variable);

        void EnsureVisibility(IVariablePreviewViewModel variable);

        IEnumerable<IVariablePreviewViewModel> Variables { get; }
    }
}
