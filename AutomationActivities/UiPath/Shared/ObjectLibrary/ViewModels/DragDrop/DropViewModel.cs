/*
 * Holds the drop zone state for one kind of droppable object: whether the drop overlay is visible
 * and the text it shows. The model subscribes to its own PropertyChanged event. Each time the
 * overlay becomes visible, the text is reset to the first non-empty value ever assigned.
 * OnDragStart and OnDragEnd toggle visibility, and Dispose removes the self-subscription.
 */
using System.ComponentModel;
using System.Windows;
using System.Runtime.CompilerServices;
using UiPath.Studio.Activities.Api.ObjectLibrary;
using UiPath.Shared.Contracts;

namespace UiPath.Shared.ObjectLibrary.ViewModels.DragDrop
{
    public sealed class DropViewModel : INotifyPropertyChanged, System.IDisposable
    {
        private string _initialDropHereText;
        private string _dropHereText;
        private bool _isDragDropViewVisible;

        public event PropertyChangedEventHandler PropertyChanged;

        public string DropHereText
        {
            get
            {
                return _dropHereText;
            }

            set
            {
                // The first non-empty text assigned is remembered as the restore value. Later
                // assignments change only the current text.
                if (string.IsNullOrEmpty(_initialDropHereText))
                {
                    _initialDropHereText = value;
                }

                // Assigning an equal text raises no change notification.
                if (_dropHereText == value)
                {
                    return;
                }

                _dropHereText = value;
                NotifyPropertyChanged(nameof(DropHereText));
            }
        }

        public bool IsDragDropViewVisible
        {
            get
            {
                return _isDragDropViewVisible;
            }

            set
            {
                // Unlike DropHereText, every assignment notifies, even when the value is
                // unchanged, so the text reset runs on each OnDragStart.
                _isDragDropViewVisible = value;
                NotifyPropertyChanged(nameof(IsDragDropViewVisible));
            }
        }

        internal DropViewModel()
        {
            PropertyChanged += DropModel_PropertyChanged;
        }

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void DropModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // If the text was changed after its first non-empty assignment, showing the overlay
            // again restores that first value. Hiding the overlay leaves the text as it is.
            if (e.PropertyName == nameof(IsDragDropViewVisible) && IsDragDropViewVisible)
            {
                DropHereText = _initialDropHereText;
            }
        }

        internal void OnDragStart()
        {
            IsDragDropViewVisible = true;
        }

        internal void OnDragEnd()
        {
            IsDragDropViewVisible = false;
        }

        public void Dispose()
        {
            PropertyChanged -= DropModel_PropertyChanged;
        }
    }
}
