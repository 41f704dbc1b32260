using System.ComponentModel;
using System.Drawing;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Services;

namespace UiPath.Shared.Recorder.Design.ViewModels
{
    /// <summary>
    /// The line from a target to its anchor, between the centers of their regions, or the line from
    /// a target to its offset point. It follows them when they move.
    /// </summary>
    internal class LineControlViewModel : BaseViewModel, ILineControlViewModel
    {
        private readonly IOffsetPointViewModel _offsetPoint;
        private bool _isVisible = true;

        public LineControlViewModel(IHighlightControlViewModel target, IHighlightControlViewModel anchor)
        {
            From = target;
            To = anchor;
            // An anchor line uses the anchor color and is redrawn when either end changes.
            Color = SelectionElementColors.Anchor;
            Follow(target);
            Follow(anchor);
        }

        public LineControlViewModel(IOffsetPointViewModel offsetPoint)
        {
            _offsetPoint = offsetPoint;
            // An offset-point line has no To. Segment and Opacity come from the offset point on
            // this path, so To is never read.
            From = offsetPoint.Target;
            Color = SelectionElementColors.Target;
            Follow(offsetPoint);
        }

        public IHighlightBaseViewModel From { get; }

        public IHighlightBaseViewModel To { get; }

        /// <summary>
        /// For two regions, the line joins their centers.
        /// </summary>
        public SegmentF Segment => _offsetPoint?.Segment ?? new SegmentF(Center(From.Region), Center(To.Region));

        public Color Color { get; }

        public double Thickness => 2;

        public double Opacity => _offsetPoint != null ? _offsetPoint.Opacity : System.Math.Min(From.Opacity, To.Opacity);

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// For instance, (10, 20, 30, 40) gives (25, 40).
        /// </summary>
        internal static PointF Center(RectangleF region) => new PointF(region.X + region.Width / 2, region.Y + region.Height / 2);

        private void Follow(object source)
        {
            if (source is INotifyPropertyChanged notifying)
            {
                // Any property change of the source re-raises both Segment and Opacity, whatever
                // changed.
                notifying.PropertyChanged += (s, e) =>
                {
                    NotifyPropertyChanged(nameof(Segment));
                    NotifyPropertyChanged(nameof(Opacity));
                };
            }
        }
    }
}
