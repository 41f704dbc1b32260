// Stand-in for ActiproSoftware.Windows.Controls.SyntaxEditor.ITextViewLine of the third-party syntax editor: a line of text as a view draws it.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    public interface ITextViewLine
    {
    }
}
