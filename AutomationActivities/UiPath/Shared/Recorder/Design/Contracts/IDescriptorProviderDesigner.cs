/*
 * Supplies the view side of a descriptor: view models for the selection window, helper, editor and
 * action picker, summary controls for elements, highlight and idle-selection option
 * configurations, and a region-selection cursor. It also answers capability checks for region
 * selection, cached selection windows and adding anchors. The helper and editor view models are
 * built from the same interaction and actions pair.
 */
using System.Drawing;
using System.Windows.Input;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal interface IDescriptorProviderDesigner
    {
        ISelectionWindowViewModel GetSelectionWindowControl(SizeF size, string title);

        IHelperControlViewModel GetHelperControl(
            ISelectionInteraction selectionInteraction,
            ISelectionActions selectionActions);

        ISelectionEditorViewModel GetSelectionEditorControl(
            ISelectionInteraction selectionInteraction,
            ISelectionActions selectionActions);

        ISelectionControl GetElementSummaryControl(IDescriptorElement element);

        IHighlightOptionsConfiguration GetHighlightOptionsConfiguration();

        IIdleSelectionOptionsConfiguration GetIdleSelectionOptionsConfiguration();

        IActionPickerControlViewModel GetActionPickerControl(ISelectionActions selectionActions);

        bool IsRegionSelectionAllowed();

        bool CanUseCachedSelectionWindows(bool isWebView);

        bool IsAddAnchorAllowed(IElementInfo elementInfo);

        Cursor GetRegionSelectionCursor();
    }
}
