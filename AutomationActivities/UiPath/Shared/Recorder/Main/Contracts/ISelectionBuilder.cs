/*
 * Contract for building an ISelection from a selection provider and a descriptor provider.
 */
namespace UiPath.Shared.Recorder.Main.Contracts
{
	using UiPath.Shared.Recorder.Contracts;
	using UiPath.Shared.Recorder.Design.Contracts;

	internal interface ISelectionBuilder
	{
		ISelection CreateSelection(ISelectionProvider selectionProvider, IDescriptorProvider descriptorProvider);
	}
}
