using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels
{
    /// <summary>
    /// The choice among the repository's objects that match a pick: the first is selected; the wait
    /// ends true when the choice is confirmed, false when it is cancelled or the token is.
    /// </summary>
    internal class ObjectRepositoryActionControlViewModel : BaseViewModel, IObjectRepositoryActionControlViewModel
    {
        private readonly TaskCompletionSource<bool> _action = new(TaskCreationOptions.RunContinuationsAsynchronously);
        private ObjectWithContentViewModel _selectedItem;

        public ObjectRepositoryActionControlViewModel(IReadOnlyCollection<ObjectWithContentViewModel> objects)
        {
            Objects = objects;
            _selectedItem = objects.FirstOrDefault();
        }

        public IReadOnlyCollection<ObjectWithContentViewModel> Objects { get; }

        public ObjectWithContentViewModel SelectedItem
        {
            get => _selectedItem;
            set => SetIfChanged(ref _selectedItem, value);
        }

        public ObjectWithContent SelectedObject => SelectedItem?.Object;

        public async Task<bool> WaitForActionAsync(CancellationToken token)
        {
            using (token.Register(() => _action.TrySetResult(false)))
            {
                return await _action.Task;
            }
        }

        public void ConfirmAction() => _action.TrySetResult(SelectedItem != null);

        public void CancelAction() => _action.TrySetResult(false);

        /// <summary>
        /// Moves the selection by the given number of rows, staying within the list.
        /// </summary>
        public void MoveSelection(int offset)
        {
            var items = Objects.ToList();
            if (items.Count == 0)
            {
                return;
            }

            var index = items.IndexOf(SelectedItem) + offset;
            SelectedItem = items[index < 0 ? 0 : index >= items.Count ? items.Count - 1 : index];
        }
    }
}
