using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using UiPath.Shared.Activities.Design.ViewModels;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Services;

namespace UiPath.Shared.Recorder.Design.ViewModels
{
    /// <summary>
    /// The highlight of a selected element (target, anchor, window...) on a selection screen. Its
    /// hit tests take screen points, against the element's absolute region.
    /// </summary>
    internal class HighlightControlViewModel : BaseViewModel, IHighlightControlViewModel
    {
        /// <summary>The side of the square at the bottom-right corner that resizes the element.</summary>
        private const float ResizeHandleSize = 8;

        private RectangleF _region;
        private RectangleF _screenRegion;
        private bool _isVisible = true;
        private ElementState _elementState;
        private ElementRenderingType _renderingType;
        private ElementBadgePosition _elementBadgePosition;
        private Size _elementBadgeSize;
        private IOffsetPointViewModel _offsetPoint;
        private PinType _pinType;
        private float _appZoomFactor;
        private bool _isAnchoringVisible;
        private bool _isMouseOver;
        private bool _isMouseOverResize;
        private bool _isSelected;
        private bool _isSnapshotMode;
        private bool _isFaded;

        public HighlightControlViewModel(IDescriptorElement element, IHighlightOptions options)
        {
            Element = element;
            // An AbsoluteRegion given in options wins over the element's own region. Region and
            // ScreenRegion start from that same value.
            AbsoluteRegion = options.AbsoluteRegion ?? element.Region;
            _region = AbsoluteRegion;
            _screenRegion = AbsoluteRegion;
            ElementType = options.ElementType;
            _elementState = options.ElementState;
            _pinType = options.PinType;
            GroupId = options.GroupId;
            IsIncludedInSnapshot = options.IsIncludedInSnapshot;
            _appZoomFactor = options.AppZoomFactor;
            // Only ResizeToSize makes the element resizable; any other mode keeps the resize
            // handle hidden.
            IsResizable = options.ResizeMode == ElementResizeMode.ResizeToSize;
            // Without rendering options, the values of a new ElementRendering apply.
            var rendering = options.Rendering ?? new ElementRendering();
            _renderingType = rendering.Type;
            InfoMessage = rendering.Message;
            IsFilled = rendering.IsFilled;
            IsIconVisible = rendering.IsIconVisible;
            IsAnimationEnabled = rendering.IsAnimated;
        }

        public event HighlightControlEventHandler SelectedChanged;

        public event HighlightElementBadgeEventHandler ElementBadgeSizeChanged;

        public IDescriptorElement Element { get; }

        public RectangleF AbsoluteRegion { get; }

        public RectangleF Region
        {
            get => _region;
            set => Set(ref _region, value);
        }

        public RectangleF ScreenRegion
        {
            get => _screenRegion;
            set => Set(ref _screenRegion, value);
        }

        public HighlightType Type => HighlightType.Selection;

        public ElementType ElementType { get; }

        public string ElementTypeName => ElementType.ToString();

        public bool IsTarget => ElementType == ElementType.Target;

        public bool IsAnchor => ElementType == ElementType.Anchor;

        /// <summary>A faded highlight lets what is under it show through, while another one is resized.</summary>
        public bool IsFaded
        {
            get => _isFaded;
            set
            {
                // Opacity is re-raised only when IsFaded actually changed.
                if (Set(ref _isFaded, value))
                {
                    NotifyPropertyChanged(nameof(Opacity));
                }
            }
        }

        public int GroupId { get; }

        public bool IsIncludedInSnapshot { get; }

        public string InfoMessage { get; }

        public bool IsFilled { get; }

        public bool IsIconVisible { get; }

        public bool IsAnimationEnabled { get; }

        public bool IsResizable { get; }

        public bool IsVisible
        {
            get => _isVisible;
            set => Set(ref _isVisible, value);
        }

        public ElementState ElementState
        {
            get => _elementState;
            set
            {
                if (Set(ref _elementState, value))
                {
                    // IsEnabled and Opacity are both derived from ElementState, so both are raised
                    // with it.
                    NotifyPropertyChanged(nameof(IsEnabled));
                    NotifyPropertyChanged(nameof(Opacity));
                }
            }
        }

        public bool IsEnabled
        {
            get => !_elementState.HasFlag(ElementState.Disabled);
            // Only the Disabled flag is changed and other state flags are kept. Going through
            // ElementState raises IsEnabled and Opacity.
            set => ElementState = value ? _elementState & ~ElementState.Disabled : _elementState | ElementState.Disabled;
        }

        /// <summary>A disabled highlight is drawn half transparent, a faded one more so.</summary>
        public double Opacity => _isFaded ? 0.3 : IsEnabled ? 1.0 : 0.5;

        public Color Color => ElementType switch
        {
            ElementType.Target => SelectionElementColors.Target,
            ElementType.Anchor => SelectionElementColors.Anchor,
            _ => SelectionElementColors.Default,
        };

        /// <summary>
        /// An unfilled highlight gets a transparent fill, so FillColor always has a value.
        /// </summary>
        public Color FillColor => IsFilled ? SelectionElementColors.GetFillColor(Color) : Color.Transparent;

        public ElementRenderingType RenderingType
        {
            get => _renderingType;
            set
            {
                if (Set(ref _renderingType, value))
                {
                    // IsWindow is derived from the rendering type.
                    NotifyPropertyChanged(nameof(IsWindow));
                }
            }
        }

        public bool IsWindow => _renderingType == ElementRenderingType.Window;

        public ElementBadgePosition ElementBadgePosition
        {
            get => _elementBadgePosition;
            set => Set(ref _elementBadgePosition, value);
        }

        public Size ElementBadgeSize
        {
            get => _elementBadgeSize;
            set
            {
                if (Set(ref _elementBadgeSize, value))
                {
                    // Raised after the PropertyChanged for ElementBadgeSize, and only on a real
                    // change.
                    ElementBadgeSizeChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public IOffsetPointViewModel OffsetPoint
        {
            get => _offsetPoint;
            set => Set(ref _offsetPoint, value);
        }

        public PinType PinType
        {
            get => _pinType;
            set => Set(ref _pinType, value);
        }

        public float AppZoomFactor
        {
            get => _appZoomFactor;
            set => Set(ref _appZoomFactor, value);
        }

        public bool IsAnchoringVisible
        {
            get => _isAnchoringVisible;
            set => Set(ref _isAnchoringVisible, value);
        }

        public bool IsMouseOver
        {
            get => _isMouseOver;
            set
            {
                if (Set(ref _isMouseOver, value))
                {
                    // IsResizeVisible depends on hover, so it is re-raised with it.
                    NotifyPropertyChanged(nameof(IsResizeVisible));
                }
            }
        }

        public bool IsMouseOverResize
        {
            get => _isMouseOverResize;
            // Only MouseMove sets this.
            private set => Set(ref _isMouseOverResize, value);
        }

        /// <summary>The resize handle shows on a resizable element that is hovered or selected.</summary>
        public bool IsResizeVisible => IsResizable && (_isMouseOver || _isSelected);

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (Set(ref _isSelected, value))
                {
                    NotifyPropertyChanged(nameof(IsResizeVisible));
                    // SelectedChanged is raised after IsResizeVisible, so handlers see the handle
                    // state already updated.
                    SelectedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool IsSnapshotMode
        {
            get => _isSnapshotMode;
            set => Set(ref _isSnapshotMode, value);
        }

        /// <summary>
        /// The resize handle takes the input before anything else; the rest of the element takes it
        /// before the screen behind it.
        /// </summary>
        public InputPriority GetInputPriority(Point mousePosition)
        {
            // A hidden or disabled highlight takes no input, even over its resize handle.
            if (!IsVisible || !IsEnabled)
            {
                return InputPriority.None;
            }

            // The handle lies inside the region's bottom-right corner, so it is tested first. The
            // same point would otherwise get only Low.
            if (IsResizeVisible && GetResizeHandle().Contains(mousePosition))
            {
                return InputPriority.High;
            }

            return AbsoluteRegion.Contains(mousePosition) ? InputPriority.Low : InputPriority.None;
        }

        public void MouseMove(Point mousePosition)
        {
            // Hover is tested against AbsoluteRegion, not Region. IsMouseOver must be set before
            // the resize check, because IsResizeVisible reads it.
            IsMouseOver = IsVisible && AbsoluteRegion.Contains(mousePosition);
            IsMouseOverResize = IsResizeVisible && GetResizeHandle().Contains(mousePosition);
        }

        /// <summary>A selection highlight has no actions of its own, so a click only reports that.</summary>
        public bool MouseClick(Point mousePosition) => false;

        /// <summary>
        /// For a region at (100, 50) of 40x20, the handle spans (132, 62) to (140, 70).
        /// </summary>
        private RectangleF GetResizeHandle() =>
            new RectangleF(AbsoluteRegion.Right - ResizeHandleSize, AbsoluteRegion.Bottom - ResizeHandleSize, ResizeHandleSize, ResizeHandleSize);

        private bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Equal values raise nothing and return false, so callers raise derived properties
            // only on a real change.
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
