using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels
{
    /// <summary>
    /// The state of the window that covers one screen while selecting: the highlights drawn on it,
    /// the region being selected, the offset point and the drawing surface of the applications.
    /// </summary>
    internal class SelectionWindowViewModel : BaseViewModel, ISelectionWindowViewModel
    {
        private SizeF _size;
        private CombinedArea _drawingArea;
        private bool _isDrawingSurfaceVisible;
        private bool _isRegionSelectionOverlayEnabled;
        private Cursor _regionSelectionCursor = Cursors.Cross;
        private Cursor _cursor = Cursors.Arrow;

        public IInputHandlerWindow Window { get; set; }

        public string WindowTitle { get; set; }

        public ObservableCollection<IHighlightBaseViewModel> AllHighlights { get; } = new ObservableCollection<IHighlightBaseViewModel>();

        IEnumerable<IHighlightBaseViewModel> ISelectionWindowViewModel.AllHighlights => AllHighlights;

        public IRegionSelectionViewModel RegionSelection { get; private set; } = new RegionSelectionViewModel();

        public IOffsetPointViewModel OffsetPoint { get; private set; } = new OffsetPointViewModel();

        public SizeF Size
        {
            get => _size;
            set
            {
                // Area is built from Size, so its change is announced only when Size really
                // changed.
                if (Set(ref _size, value))
                {
                    NotifyPropertyChanged(nameof(Area));
                }
            }
        }

        public RectangleF Area => new RectangleF(PointF.Empty, Size);

        public CombinedArea DrawingArea
        {
            get => _drawingArea;
            set => Set(ref _drawingArea, value);
        }

        public bool IsDrawingSurfaceVisible
        {
            get => _isDrawingSurfaceVisible;
            set => Set(ref _isDrawingSurfaceVisible, value);
        }

        public bool IsRegionSelectionOverlayEnabled
        {
            get => _isRegionSelectionOverlayEnabled;
            set => Set(ref _isRegionSelectionOverlayEnabled, value);
        }

        public Cursor RegionSelectionCursor
        {
            get => _regionSelectionCursor;
            set => Set(ref _regionSelectionCursor, value);
        }

        /// <summary>The cursor over the window: the region selection cursor while selecting a region.</summary>
        public Cursor Cursor
        {
            get => _cursor;
            private set => Set(ref _cursor, value);
        }

        public void Add(IHighlightBaseViewModel viewModel)
        {
            AllHighlights.Add(viewModel);
        }

        public bool Remove(IHighlightBaseViewModel viewModel) => AllHighlights.Remove(viewModel);

        /// <summary>
        /// Removes every highlight of the element; true when there was one.
        /// </summary>
        public bool Remove(IDescriptorElement element)
        {
            var removed = false;
            // ToArray takes the matches first; removing from AllHighlights while the Where query
            // still reads it would throw. Every highlight of the element goes, duplicates
            // included, and the result is false when none matched. For an interface type, ==
            // compares references.
            foreach (var highlight in AllHighlights.Where(h => h.Element == element).ToArray())
            {
                // |= keeps the result true once any removal succeeded.
                removed |= AllHighlights.Remove(highlight);
            }

            return removed;
        }

        public void Hide(Func<IHighlightBaseViewModel, bool> filter) => ForEach(filter, h => h.IsVisible = false);

        public void Show(Func<IHighlightBaseViewModel, bool> filter) => ForEach(filter, h => h.IsVisible = true);

        public void Disable(Func<IHighlightBaseViewModel, bool> filter) => ForEach(filter, h => h.IsEnabled = false);

        public void Enable(Func<IHighlightBaseViewModel, bool> filter) => ForEach(filter, h => h.IsEnabled = true);

        public void HideDrawingSurface()
        {
            IsDrawingSurfaceVisible = false;
        }

        public void ShowDrawingSurface()
        {
            IsDrawingSurfaceVisible = true;
        }

        public void ResetDrawingSurface()
        {
            // Dropping the area also hides the surface, so no empty surface stays shown.
            DrawingArea = null;
            IsDrawingSurfaceVisible = false;
        }

        /// <summary>
        /// Clears the window for a new selection: no highlights, no drawing surface, and a new
        /// region selection and offset point.
        /// </summary>
        public virtual void Reset()
        {
            AllHighlights.Clear();
            ResetDrawingSurface();
            // New instances are used rather than cleared ones. These setters are private and do
            // not notify, so both changes are announced by hand below, and bindings then read the
            // new objects.
            RegionSelection = new RegionSelectionViewModel();
            OffsetPoint = new OffsetPointViewModel();
            NotifyPropertyChanged(nameof(RegionSelection));
            NotifyPropertyChanged(nameof(OffsetPoint));
        }

        public void UpdateCursor(SelectionMode selectionMode)
        {
            // RegionSelectionCursor is read only here. Setting it later leaves Cursor unchanged
            // until this runs again.
            Cursor = selectionMode is SelectionMode.Region or SelectionMode.AnchorBase ? RegionSelectionCursor : Cursors.Arrow;
        }

        private void ForEach(Func<IHighlightBaseViewModel, bool> filter, Action<IHighlightBaseViewModel> action)
        {
            // The matches are copied first, so the action may change the collection without
            // breaking the loop.
            foreach (var highlight in AllHighlights.Where(filter).ToArray())
            {
                action(highlight);
            }
        }

        /// <summary>
        /// Returns false and raises nothing when the value equals the field under the default
        /// comparer. CallerMemberName supplies the name of the calling property.
        /// </summary>
        private bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            NotifyPropertyChanged(propertyName);
            return true;
        }
    }
}
