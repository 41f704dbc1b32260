// Stand-in for ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments.AdornmentLayerDefinitions of the third-party syntax editor: the layers that a view has.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments
{
    public static class AdornmentLayerDefinitions
    {
        public static AdornmentLayerDefinition CollapsedRegion { get; } = new(nameof(CollapsedRegion));
    }
}
