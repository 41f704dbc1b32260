// Stand-in for ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments.IAdornmentLayer of the third-party syntax editor: a layer of a view with the elements drawn on it.
using System.Windows;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments
{
    public interface IAdornmentLayer
    {
        void AddAdornment(AdornmentChangeReason reason, UIElement element, Point location, object tag);
    }
}
