/*
 * Creates the view models used on the selection screen: action picker, selection editor, offline
 * editor, selection window, selection helper and target. Three of these creators take the same
 * triple of driver descriptor provider, selection interaction and selection actions, so callers
 * can pass one consistent set to each.
 */
using System.Drawing;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Element;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface ISelectionScreenUIComponentFactory : IService
{
    IDriverActionPickerViewModel CreateActionPicker();

    ITargetAnchorableEditorViewModel CreateSelectionEditor(IDriverDescriptorProvider driverDescriptorProvider, ISelectionInteraction selectionInteraction, ISelectionActions selectionActions);

    ITargetAnchorableOfflineEditorViewModel CreateOfflineEditor(IServiceResolver serviceResolver, SelectionActivityType activityType, IVariablesProvider variablesProvider);

    /// <summary>
    /// The window is sized from a System.Drawing SizeF.
    /// </summary>
    ISelectionWindowViewModel CreateSelectionWindow(SizeF size);

    ISelectionHelperViewModel CreateSelectionHelper(IDriverDescriptorProvider driverDescriptorProvider, ISelectionInteraction selectionInteraction, ISelectionActions selectionActions);

    /// <summary>
    /// resizeWindowOnExpandChange defaults to true.
    /// </summary>
    TargetViewModel CreateTarget(IDriverDescriptorProvider driverDescriptorProvider, ISelectionInteraction selectionInteraction, ISelectionActions selectionActions, bool resizeWindowOnExpandChange = true);
}
