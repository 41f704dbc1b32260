using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Design.ViewModels
{
    /// <summary>
    /// The highlight of an element shown beside the selection. It takes no input; hovering it shows
    /// the lines to its related elements.
    /// </summary>
    internal class CustomHighlightViewModel : BaseViewModel, ICustomHighlightViewModel
    {
        private readonly ICustomElementInfo _info;
        private RectangleF _region;
        private RectangleF _screenRegion;
        private bool _isVisible;
        private bool _isEnabled;
        private bool _isFaded;
        private bool _isMouseOver;

        public CustomHighlightViewModel(ICustomElementInfo info)
        {
            _info = info;
            // AbsoluteRegion is fixed at construction. Region and ScreenRegion start equal to it
            // and can be moved later, but MouseMove still hit-tests against AbsoluteRegion.
            AbsoluteRegion = info.Element.Region;
            _region = AbsoluteRegion;
            _screenRegion = AbsoluteRegion;
            _isVisible = !info.IsHidden;
            _isEnabled = info.IsEnabled;
            // ToList takes a copy, so later changes to info.RelatedElements do not reach this
            // highlight. Null becomes an empty list, which keeps IsLineToRelatedVisible false.
            RelatedElements = info.RelatedElements?.ToList() ?? new List<IDescriptorElement>();
            // Null or empty text gives no labels rather than one blank label.
            Labels = string.IsNullOrEmpty(info.Text) ? new ObservableCollection<string>() : new ObservableCollection<string> { info.Text };
        }

        public IDescriptorElement Element => _info.Element;

        public RectangleF AbsoluteRegion { get; }

        public RectangleF Region
        {
            get => _region;
            set
            {
                _region = value;
                NotifyPropertyChanged();
            }
        }

        public RectangleF ScreenRegion
        {
            get => _screenRegion;
            set
            {
                _screenRegion = value;
                NotifyPropertyChanged();
            }
        }

        public HighlightType Type => HighlightType.Custom;

        public ElementType? ElementType => _info.Type;

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                _isEnabled = value;
                NotifyPropertyChanged();
                // Opacity is derived from IsEnabled, so it is raised with it.
                NotifyPropertyChanged(nameof(Opacity));
            }
        }

        /// <summary>A faded highlight lets the selection under it show through.</summary>
        public bool IsFaded
        {
            get => _isFaded;
            set
            {
                _isFaded = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(Opacity));
            }
        }

        /// <summary>
        /// Fading wins over the enabled state: faded gives 0.3 whatever IsEnabled is, else enabled
        /// gives 1.0 and disabled 0.5.
        /// </summary>
        public double Opacity => _isFaded ? 0.3 : _isEnabled ? 1.0 : 0.5;

        public Color Color => _info.Color;

        /// <summary>
        /// FillOpacity is clamped to 0..1 and scaled to an alpha of 0..255, e.g. 0.25 gives 64
        /// (63.75 rounded) and 1.5 gives 255.
        /// </summary>
        public Color FillColor => Color.FromArgb((int)Math.Round(Math.Max(0, Math.Min(1, _info.FillOpacity)) * 255), _info.Color);

        public bool IsLineToRelatedVisible => _isMouseOver && RelatedElements.Any();

        public IEnumerable<IDescriptorElement> RelatedElements { get; }

        public ObservableCollection<string> Labels { get; }

        public InputPriority GetInputPriority(Point mousePosition) => InputPriority.None;

        public void MouseMove(Point mousePosition)
        {
            // A hidden highlight never counts as hovered. The notification is raised only when the
            // hover state flips, not on every move.
            var isMouseOver = _isVisible && AbsoluteRegion.Contains(mousePosition);
            if (isMouseOver != _isMouseOver)
            {
                _isMouseOver = isMouseOver;
                NotifyPropertyChanged(nameof(IsLineToRelatedVisible));
            }
        }

        public bool MouseClick(Point mousePosition) => false;
    }
}
