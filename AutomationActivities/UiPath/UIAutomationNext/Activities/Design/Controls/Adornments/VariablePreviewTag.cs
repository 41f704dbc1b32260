/*
 * Describes the space one variable preview takes in the editor text. The tagger can store it
 * because it is a collapsed-region tag, and the editor sees it as an intra-text spacer, so it
 * keeps that much room free. Width and height come from the Variables view models and are computed
 * only on first read. The adornment manager attaches the rendered control with Connect, and the
 * bounds and visibility requests go to that control.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Tagging;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.VariableAwareEditor.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Controls.Adornments
{
    internal class VariablePreviewTag : IVariablePreviewTag, ICollapsedRegionTag, IIntraTextSpacerTag
    {
        private IVariablePreviewControl? _control;
        /// <summary>
        /// -1 marks the size as not yet computed. Once a real value is stored, later changes to
        /// Variables do not change it.
        /// </summary>
        private double _height = -1;
        private double _width = -1;

        /// <summary>
        /// HeightSpacing is used here for the top and bottom border, and Height adds the same two
        /// bands.
        /// </summary>
        public Thickness ItemBorderThickness { get; } = new(
            VariablePreviewViewModel.WidthSpacing,
            HeightSpacing,
            VariablePreviewViewModel.WidthSpacing,
            HeightSpacing);

        public Thickness ItemTextBlockMargin { get; } = new(VariablePreviewViewModel.TextSpacing, 0, 0, 0);
        public Thickness ItemMargin { get; } = new(VariablesSpacing, 0, VariablesSpacing, 0);

        public object Key => this;
        /// <summary>
        /// Height minus both spacing bands, so a Height of 22 gives a Baseline of 18.
        /// </summary>
        public double Baseline => Height - 2 * HeightSpacing;
        public double Height => GetHeight();
        public double Width => GetWidth();
        public Size Size => new(Width, Height);

        // Editing the Variables does not invalidate the layout, so the data must be re-requested
        // before it's re-rendered
        public IEnumerable<IVariablePreviewViewModel>? Variables { get; set; }
        public static int HeightSpacing { get; } = 2;
        public static int VariablesSpacing { get; } = 1;

        public void Connect(IVariablePreviewControl control)
        {
            _control = control;
        }

        public Rect GetBounds(IVariablePreviewViewModel variable)
            => _control?.GetBounds(variable) ?? default;

        public void EnsureVisibility(IVariablePreviewViewModel variable)
            => _control?.EnsureVisibility(variable);

        public TagSnapshotRange<IIntraTextSpacerTag> ToIntraTextSpacerTagRange(TextSnapshotRange snapshotRange)
            => new(snapshotRange, this);

        private double GetHeight()
        {
            if (_height < 0)
            {
                // An empty Variables gives 0 here, so the final height is just the 4 units of
                // spacing.
                _height = Variables.Any() ? Variables.Max(f => f.Height) : 0;
                // Example: variable heights 16 and 18 give 18 + 2*2 = 22.
                _height += 2 * HeightSpacing;
            }
            return _height;
        }

        private double GetWidth()
        {
            if (_width < 0)
            {
                // Each item gets VariablesSpacing on both sides, matching ItemMargin. Widths 40
                // and 60 give 100 + 2*1*2 = 104, and an empty set gives 0.
                _width = Variables.Select(f => f.Width).Sum() + Variables.Count() * VariablesSpacing * 2;
            }
            return _width;
        }
    }
}
