using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Main;
using UiPath.Shared.Recorder.Main.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels
{
    /// <summary>
    /// The point where an action acts, set on a selection screen by dragging it from its target: the
    /// offset (X, Y) from a corner or the center of the target's region. Mouse points are in the
    /// selection window's coordinates, as the target's Region is.
    /// </summary>
    internal class OffsetPointViewModel : BaseViewModel, IOffsetPointViewModel
    {
        /// <summary>The side of the square drawn for the point, that takes the mouse.</summary>
        private const float PointSize = 16;

        private IHighlightControlViewModel _target;
        /// <summary>
        /// Starts with a fresh PointData, so From and Center never read a null.
        /// </summary>
        private IPointData _pointData = new PointData();
        private ElementState _elementState;
        private bool _isDeleteVisible;
        private bool _isDragging;
        private bool _isInteractive = true;
        private bool _isMouseOver;
        private bool _isVisible;
        private bool _isAnchoringPinned;

        public ElementState ElementState
        {
            get => _elementState;
            set => Set(ref _elementState, value);
        }

        public IOffsetPointControl Control { get; set; }

        public IHighlightControlViewModel Target
        {
            get => _target;
            set
            {
                if (_target != null)
                {
                    _target.PropertyChanged -= OnTargetPropertyChanged;
                }

                if (Set(ref _target, value))
                {
                    if (_target != null)
                    {
                        // From now on, the point follows the new target's Region changes.
                        _target.PropertyChanged += OnTargetPropertyChanged;
                    }

                    NotifyPositionChanged();
                }
            }
        }

        public IPointData PointData
        {
            get => _pointData;
            set
            {
                // Null is replaced with a fresh PointData. The position is re-raised even when the
                // same object is set again.
                _pointData = value ?? new PointData();
                NotifyPropertyChanged();
                NotifyPositionChanged();
            }
        }

        /// <summary>
        /// Without a target, From is (0, 0) whatever the anchoring, since every corner of an empty
        /// region is the origin.
        /// </summary>
        public PointF From => AnchorOf(Target?.Region ?? RectangleF.Empty, PointData.Position);

        /// <summary>
        /// A target at (100, 50) of 40x20, anchored at its center, gives From (120, 60). Then X 10
        /// and Y -5 give Center (130, 55).
        /// </summary>
        public PointF Center => new PointF(From.X + PointData.X, From.Y + PointData.Y);

        /// <summary>
        /// The square is centered on Center. With the Center above, it spans (122, 47) to (138,
        /// 63).
        /// </summary>
        public RectangleF Region => new RectangleF(Center.X - PointSize / 2, Center.Y - PointSize / 2, PointSize, PointSize);

        public SegmentF Segment => new SegmentF(From, Center);

        public bool IsDeleteVisible
        {
            get => _isDeleteVisible;
            set => Set(ref _isDeleteVisible, value);
        }

        public bool IsDragging
        {
            get => _isDragging;
            private set => Set(ref _isDragging, value);
        }

        public bool IsInteractive
        {
            get => _isInteractive;
            set => Set(ref _isInteractive, value);
        }

        public bool IsMouseOver
        {
            get => _isMouseOver;
            set => Set(ref _isMouseOver, value);
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => Set(ref _isVisible, value);
        }

        public bool IsAnchoringPinned
        {
            get => _isAnchoringPinned;
            private set => Set(ref _isAnchoringPinned, value);
        }

        public double Opacity => Target?.Opacity ?? 1.0;

        public InputPriority GetInputPriority(Point mousePosition)
        {
            if (!IsVisible || !IsInteractive)
            {
                return InputPriority.None;
            }

            // While dragging, the point keeps High priority even when the mouse leaves the square,
            // so a fast drag still reaches it.
            return IsDragging || Region.Contains(mousePosition) ? InputPriority.High : InputPriority.None;
        }

        /// <summary>
        /// While dragging, the point follows the mouse; else only the hover state changes.
        /// </summary>
        public void MouseMove(Point mousePosition)
        {
            if (!IsDragging)
            {
                IsMouseOver = Region.Contains(mousePosition);
                return;
            }

            var from = From;
            // Offsets are truncated toward zero to whole pixels, e.g. 130.7 - 120 gives 10.
            PointData.X = (int)(mousePosition.X - from.X);
            PointData.Y = (int)(mousePosition.Y - from.Y);
            // PointData changes in place and raises nothing here, so the position is raised
            // explicitly.
            NotifyPositionChanged();
        }

        /// <summary>
        /// A click on the delete mark takes the point back to its target's center.
        /// </summary>
        public bool MouseClick(Point mousePosition)
        {
            // Only a visible delete mark under the mouse counts. A missing Control counts as not
            // over it.
            if (!IsDeleteVisible || Control?.IsMouseOverDelete != true)
            {
                return false;
            }

            Reset();
            return true;
        }

        public void MouseDown(MouseInputEventArgs args)
        {
            // A press outside the square, or while not interactive, leaves args unhandled for
            // others.
            if (!IsInteractive || !Region.Contains(args.MousePosition))
            {
                return;
            }

            IsDragging = true;
            args.Handled = true;
        }

        public void MouseUp(MouseInputEventArgs args)
        {
            if (!IsDragging)
            {
                // A release that ends no drag of this point is left for others.
                return;
            }

            IsDragging = false;
            args.Handled = true;
        }

        /// <summary>
        /// Measures the offset from another corner (or the center) of the target, keeping the point
        /// where it is.
        /// </summary>
        public void PinTargetAnchoring(PointAnchoring pointAnchoring)
        {
            // Center must be read before Position changes, since From depends on Position. With
            // Center (130, 55), pinning TopLeft of (100, 50) gives X 30 and Y 5.
            var center = Center;
            PointData.Position = pointAnchoring;
            var from = From;
            // Truncation can move a fractional center by less than a pixel.
            PointData.X = (int)(center.X - from.X);
            PointData.Y = (int)(center.Y - from.Y);
            IsAnchoringPinned = true;
            NotifyPositionChanged();
        }

        public void Reset()
        {
            // A drag in progress also stops, and the anchoring is no longer pinned.
            PointData.Reset();
            IsDragging = false;
            IsAnchoringPinned = false;
            NotifyPositionChanged();
        }

        public IPointData GetPointData()
        {
            // A new PointData filled by Copy is returned, not the live instance that drags keep
            // changing.
            var pointData = new PointData();
            pointData.Copy(PointData);
            return pointData;
        }

        /// <summary>
        /// Any value not listed falls back to the center of the region.
        /// </summary>
        private static PointF AnchorOf(RectangleF region, PointAnchoring anchoring) => anchoring switch
        {
            PointAnchoring.TopLeft => new PointF(region.Left, region.Top),
            PointAnchoring.TopRight => new PointF(region.Right, region.Top),
            PointAnchoring.BottomLeft => new PointF(region.Left, region.Bottom),
            PointAnchoring.BottomRight => new PointF(region.Right, region.Bottom),
            _ => new PointF(region.Left + region.Width / 2, region.Top + region.Height / 2),
        };

        private void OnTargetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a Region change of the target moves the point.
            if (e.PropertyName == nameof(IHighlightControlViewModel.Region))
            {
                NotifyPositionChanged();
            }
        }

        private void NotifyPositionChanged()
        {
            // All four are derived from the target's Region and PointData, so they are raised
            // together.
            NotifyPropertyChanged(nameof(From));
            NotifyPropertyChanged(nameof(Center));
            NotifyPropertyChanged(nameof(Region));
            NotifyPropertyChanged(nameof(Segment));
        }

        private bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Equal values raise nothing and return false.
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
