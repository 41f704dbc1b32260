/*
 * Per-variable geometry for a preview control: the variable's bounds, and making it visible.
 */
using UiPath.UIAutomationNext.Activities.Design.ViewModels.VariableAwareEditor.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Contracts
{
    internal interface IVariablePreviewControl
    {
        System.Windows.Rect GetBounds(IVariablePreviewViewModel variable);

        void EnsureVisibility(IVariablePreviewViewModel variable);
    }
}
