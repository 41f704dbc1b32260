// Stand-in for ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments.AdornmentLayerDefinition of the third-party syntax editor: a layer that a view draws adornments on.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments
{
    public class AdornmentLayerDefinition
    {
        public AdornmentLayerDefinition(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
