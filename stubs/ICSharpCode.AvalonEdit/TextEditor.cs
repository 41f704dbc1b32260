// Stand-in for ICSharpCode.AvalonEdit.TextEditor of a third-party WPF text editor: a multi-line
// text box; the highlighting and line numbers it is asked for are kept as settings.
using System.Windows;
using System.Windows.Controls;

namespace ICSharpCode.AvalonEdit;

public class TextEditor : TextBox
{
    public TextEditor()
    {
        AcceptsReturn = true;
        AcceptsTab = true;
        TextWrapping = TextWrapping.NoWrap;
    }

    public string SyntaxHighlighting { get; set; }

    public bool ShowLineNumbers { get; set; }
}
