/*
 * Factory for Selection objects. Each one gets the caller's selection and descriptor providers
 * together with the dispatcher service and window manager factory this builder received in its
 * constructor.
 */
namespace UiPath.Shared.Recorder.Main
{
	using Contracts;
	using Design.Contracts;

	using UiPath.Shared.Activities.Design.Contracts;

	internal class SelectionBuilder : ISelectionBuilder
	{
		private readonly IDispatcherService _dispatcherService;
		private readonly ISelectionWindowManagerFactory _selectionWindowManagerFactory;

		public SelectionBuilder(IDispatcherService dispatcherService, ISelectionWindowManagerFactory selectionWindowManagerFactory)
		{
			_dispatcherService = dispatcherService;
			_selectionWindowManagerFactory = selectionWindowManagerFactory;
		}

		/// <summary>
		/// Each call returns a new Selection, and every Selection it creates shares the two
		/// injected services.
		/// </summary>
		public ISelection CreateSelection(Recorder.Contracts.ISelectionProvider selectionProvider, IDescriptorProvider descriptorProvider)
		{
			return new Selection(selectionProvider, descriptorProvider, _dispatcherService, _selectionWindowManagerFactory);
		}
	}
}
