/*
 * Connects a drop target grid to the object library. The grid's preview drag handlers check the
 * dragged data's "ObjectType" and "Content" entries against this view's SupportedObjectData. On a
 * matching drop, the handler loads the referenced object through the container view model. The
 * class also exposes the linked and not-linked icon state and tooltips for binding. At
 * construction it takes the shared DropViewModel for its SupportedObjectData from
 * DropViewModelFactory and sets its drop text.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace UiPath.Shared.ObjectLibrary.ViewModels.DragDrop
{
    internal  class ObjectViewModel : INotifyPropertyChanged
    {
        private readonly SupportedObjectData _supportedObjectData;
        /// <summary>
        /// Caches the effect decided on the first accepted DragOver, so later DragOver events skip
        /// the compatibility check. DragLeave clears it.
        /// </summary>
        private DragDropEffects? _dragEffects;
        protected readonly LibraryObjectContainerViewModel _libraryObjectContainerViewModel;
        private bool _showObjectLinkedIcon;
        private bool _showObjectLinkedDisabledIcon;
        private string _iconTooltip;

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public DropViewModel DropModel { get; set; }

        public bool EnableObjectLinkedIcon
        {
            // This property acts as a master switch: both icon properties read false while it is
            // off. A change therefore notifies those two properties, not this one.
            get { return _enableObjectLinkedIcon; }
            set
            {
                if (_enableObjectLinkedIcon == value)
                {
                    return;
                }

                _enableObjectLinkedIcon = value;
                NotifyPropertyChanged(nameof(ShowObjectLinkedIcon));
                NotifyPropertyChanged(nameof(ShowObjectLinkedDisabledIcon));
            }
        }
        public bool ShowObjectLinkedIcon
        {
            get
            {
                return EnableObjectLinkedIcon && _showObjectLinkedIcon;
            }

            set
            {
                // The null-conditional comparison lets the value through when the container is
                // null. Only an explicit false from IsSupported blocks the assignment.
                if (_libraryObjectContainerViewModel?.IsSupported() == false)
                {
                    return;
                }

                _showObjectLinkedIcon = value;
                NotifyPropertyChanged(nameof(ShowObjectLinkedIcon));
            }
        }
        public bool ShowObjectLinkedDisabledIcon
        {
            get
            {
                // Unlike ShowObjectLinkedIcon, this getter reads IsReadOnly without a null check,
                // so it needs a non-null container.
                return EnableObjectLinkedIcon && !_libraryObjectContainerViewModel.IsReadOnly && _showObjectLinkedDisabledIcon;
            }

            set
            {
                if (_libraryObjectContainerViewModel?.IsSupported() == false)
                {
                    return;
                }

                _showObjectLinkedDisabledIcon = value;
                NotifyPropertyChanged(nameof(ShowObjectLinkedDisabledIcon));
            }
        }
        public string ToolTipNotLinked
        {
            get
            {
                return _iconTooltip;
            }

            set
            {
                if (_libraryObjectContainerViewModel?.IsSupported() == false)
                {
                    return;
                }

                _iconTooltip = value;
                NotifyPropertyChanged(nameof(ToolTipNotLinked));
            }
        }
        /// <summary>
        /// Defaults to true, so each icon follows its own flag until the switch is turned off.
        /// </summary>
        private bool _enableObjectLinkedIcon = true;

        public ObservableCollection<ToolTipItem> ToolTipLinked { get; } = new ObservableCollection<ToolTipItem>();

        public ObjectViewModel(
            SupportedObjectData supportedObjectData, LibraryObjectContainerViewModel libraryObjectContainerViewModel)
        {
            _supportedObjectData = supportedObjectData;
            _libraryObjectContainerViewModel = libraryObjectContainerViewModel;
            // Instances built with equal SupportedObjectData receive the same DropViewModel. The
            // last assignment sets the current text, while the first non-empty one stays as the
            // restore value.
            DropModel = DropViewModelFactory.CreateInstance(_supportedObjectData);
            // Missing resources give a null text. Because the setter ignores empty values when
            // capturing the restore text, a later non-empty assignment can still set it.
            DropModel.DropHereText = libraryObjectContainerViewModel.ObjectBrowserResources?.DropHereText;
        }

        internal void Grid_PreviewDragLeave(object sender, DragEventArgs e)
        {
            if (!_libraryObjectContainerViewModel.IsSupported())
            {
                return;
            }

            // Clearing the cache makes the next DragOver check compatibility again.
            _dragEffects = null;
        }

        internal void Grid_PreviewDrop(object sender, DragEventArgs e)
        {
            if (!_libraryObjectContainerViewModel.IsSupported())
            {
                return;
            }

            string draggedObjectType = e.Data.GetData("ObjectType") as string;
            var draggedContent = e.Data.GetData("Content") as string[];
            if (IsObjectCompatible(draggedObjectType, draggedContent))
            {
                // Only compatible drags reach this point. The "Reference" entry names the object
                // to load, and marking the event handled stops other handlers from processing the
                // drop.
                string reference = e.Data.GetData("Reference") as string;
                _libraryObjectContainerViewModel.LoadFromLibrary(reference, true);
                e.Handled = true;
            }
        }

        internal void Grid_PreviewDragOver(object sender, DragEventArgs e)
        {
            if (!_libraryObjectContainerViewModel.IsSupported())
            {
                return;
            }

            // Once a drag has been accepted, the cached Copy effect is reused without reading the
            // drag data again.
            if (_dragEffects != null)
            {
                e.Effects = _dragEffects.Value;
                e.Handled = true;
                return;
            }

            string draggedObjectType = e.Data.GetData("ObjectType") as string;
            var draggedContent = e.Data.GetData("Content") as string[];
            // Incompatible drags leave Effects and Handled untouched, so other handlers decide the
            // outcome.
            if (IsObjectCompatible(draggedObjectType, draggedContent))
            {
                _dragEffects = e.Effects = DragDropEffects.Copy;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Declared virtual so derived view models can change the check. A null type is rejected,
        /// and null content is treated as empty.
        /// </summary>
        internal virtual bool IsObjectCompatible(string draggedObjectType, IEnumerable<string> draggedContent)
        {
            if (!_libraryObjectContainerViewModel.IsSupported() || draggedObjectType == null)
            {
                return false;
            }

            return _supportedObjectData.IsObjectCompatible(draggedObjectType, draggedContent ?? Enumerable.Empty<string>());
        }
    }
}
