/*
 * Creates an ISelection from a selection provider and a descriptor provider.
 */
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;

namespace UiPath.Shared.Recorder.Main.Contracts
{
    internal interface ISelectionBuilder
    {
        ISelection CreateSelection(ISelectionProvider selectionProvider, IDescriptorProvider descriptorProvider);
    }
}
