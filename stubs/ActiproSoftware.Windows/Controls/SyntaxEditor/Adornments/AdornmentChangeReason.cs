// Stand-in for ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments.AdornmentChangeReason of the third-party syntax editor: why adornments are drawn again.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments
{
    public enum AdornmentChangeReason
    {
        Other,
        ViewLayout,
    }
}
