// Stand-in for ActiproSoftware.Windows.Controls.SyntaxEditor.IEditorView of the third-party syntax editor: one view of the code editor.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    public interface IEditorView
    {
        SyntaxEditor SyntaxEditor { get; }
    }
}
