using System.ComponentModel;
using System.Drawing;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels
{
    /// <summary>
    /// The line between a custom element and one it is related to, in the first one's color.
    /// </summary>
    internal class CustomLineViewModel : BaseViewModel, ICustomLineViewModel
    {
        private bool _isVisible = true;

        public CustomLineViewModel(ICustomHighlightViewModel target, ICustomHighlightViewModel anchor)
        {
            From = target;
            To = anchor;
            // Any property change on either end re-raises Segment and Opacity, whatever property
            // it was.
            foreach (var end in new[] { target, anchor })
            {
                if (end is INotifyPropertyChanged notifying)
                {
                    notifying.PropertyChanged += (s, e) =>
                    {
                        NotifyPropertyChanged(nameof(Segment));
                        NotifyPropertyChanged(nameof(Opacity));
                    };
                }
            }
        }

        public IHighlightBaseViewModel From { get; }

        public IHighlightBaseViewModel To { get; }

        /// <summary>
        /// Uses the same centers as LineControlViewModel, so custom lines join regions the way
        /// anchor lines do.
        /// </summary>
        public SegmentF Segment => new SegmentF(LineControlViewModel.Center(From.Region), LineControlViewModel.Center(To.Region));

        public Color Color => From.Color;

        public double Thickness => 1;

        /// <summary>
        /// The line is as faint as its fainter end, e.g. 0.3 when one end is faded and the other is
        /// at 1.0.
        /// </summary>
        public double Opacity => System.Math.Min(From.Opacity, To.Opacity);

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
                NotifyPropertyChanged();
            }
        }
    }
}
