// Stand-in for ActiproSoftware.Windows.Controls.SyntaxEditor.SyntaxEditor of the third-party syntax editor: the code editor control.
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    public class SyntaxEditor : Control
    {
        public bool CanCutCopyDragWithRtf { get; set; } = true;

        public bool CanCutCopyDragWithHtml { get; set; }
    }
}
