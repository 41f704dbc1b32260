// Stand-in for ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments.Implementation.IntraTextAdornmentManagerBase of the third-party syntax editor: the base of what draws elements in the room that spacer tags make.
using ActiproSoftware.Text.Tagging;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments.Implementation
{
    public abstract class IntraTextAdornmentManagerBase<TView, TTag>
        where TView : IEditorView
        where TTag : IIntraTextSpacerTag
    {
        protected IntraTextAdornmentManagerBase(TView view, AdornmentLayerDefinition layerDefinition)
        {
            View = view;
            LayerDefinition = layerDefinition;
        }

        public TView View { get; }

        public AdornmentLayerDefinition LayerDefinition { get; }

        /// <summary>The layer that the view gives for the definition; the view sets it.</summary>
        public IAdornmentLayer AdornmentLayer { get; set; }

        protected abstract void AddAdornment(AdornmentChangeReason reason, ITextViewLine viewLine, TagSnapshotRange<TTag> tagRange, TextBounds bounds);
    }
}
