/*
 * Builds a selection window manager from a designer descriptor provider, a selection input
 * provider and selection actions.
 */
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Main.Contracts
{
    internal interface ISelectionWindowManagerFactory
    {
        ISelectionWindowManager Create(
            IDescriptorProviderDesigner descriptorProvider,
            ISelectionInputProvider selectionProvider,
            ISelectionActions selectionActions);
    }
}
