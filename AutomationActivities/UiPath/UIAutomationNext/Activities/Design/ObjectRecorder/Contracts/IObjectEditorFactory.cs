/*
 * Builds and drives an object editor. The factory first creates a view model from a service
 * resolver and a descriptor provider, then creates a details control for that view model. The view
 * model is connected to a selection interaction and selection actions, takes selection updates and
 * element choices, and applies changes asynchronously. It raises events for confirmation, target
 * deletion, object updates and the UI Explorer opening and closing, and it is disconnected at the
 * end.
 */
using UiPath.Shared.Activities.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ObjectRecorder.Contracts;

internal interface IObjectEditorFactory
{
    IObjectEditorViewModel CreateEditorViewModel(IServiceResolver serviceResolver, IDriverDescriptorProvider descriptorProvider);

    ObjectDetailsControl CreateEditorControl(IObjectEditorViewModel viewModel);
}

internal interface IObjectEditorViewModel : IObjectDetailsViewModel
{
    event EventHandler Confirmed;

    event EventHandler TargetDeleted;

    event EventHandler ObjectUpdated;

    event EventHandler UiExplorerOpened;

    event EventHandler UiExplorerClosed;

    IVariablesProvider VariablesProvider { get; }

    void Connect(ISelectionInteraction selectionInteraction, ISelectionActions selectionAction, IDriverDescriptorProvider descriptorProvider);

    void SelectionUpdated(ISelectionContext context, ISelectionCustomData customData);

    void SelectElement(ITargetDescriptorElement element);

    Task ApplyChanges();

    void ConvertToTextChangeResilient(ITargetDescriptorElement element);

    void Disconnect();
}
