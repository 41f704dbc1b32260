/*
 * Puts a clickable preview control into the editor for each variable preview tag. It runs once per
 * tag range the editor asks it to adorn. It builds a VariablePreviewControl that uses the tag as
 * its data and the editor's font, and links it back to the tag with Connect. It then places the
 * control on the collapsed-region layer at the tag's text position.
 */
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments.Implementation;
using System.Windows;
using System.Windows.Input;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using ActiproSoftware.Text.Tagging;

namespace UiPath.UIAutomationNext.Activities.Design.Controls.Adornments
{
    internal class VariablePreviewAdornmentManager : IntraTextAdornmentManagerBase<IEditorView, VariablePreviewTag>
    {
        public VariablePreviewAdornmentManager(IEditorView view)
            : base(view, AdornmentLayerDefinitions.CollapsedRegion)
        { }

        protected override void AddAdornment(AdornmentChangeReason reason, ITextViewLine viewLine,
            TagSnapshotRange<VariablePreviewTag> tagRange, TextBounds bounds)
        {
            var tag = tagRange.Tag;
            var control = new VariablePreviewControl(View)
            {
                // This is used to update the preview with variable changes
                DataContext = tag,
                FontFamily = View.SyntaxEditor.FontFamily,
                FontSize = View.SyntaxEditor.FontSize,
                Cursor = Cursors.Hand,
                SnapsToDevicePixels = true
            };
            // Until this runs, the tag's GetBounds returns an empty Rect and EnsureVisibility does
            // nothing, because both forward to the connected control.
            tag.Connect(control);

            // The top is moved down by HeightSpacing (2), the same band the tag adds above its
            // content in Height, so a line top of 10 places the control at 12.
            var point = new Point(bounds.Left, bounds.Top + VariablePreviewTag.HeightSpacing);
            // The tag's Key is the tag itself, so the layer tracks one adornment per tag instance.
            AdornmentLayer.AddAdornment(reason, control, point, tag.Key);
        }
    }
}
