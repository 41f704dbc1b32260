/*
 * Editor control operations on the selected text: read it, replace it, preview a replacement as a
 * string, clear the selection, keep the caret visible and get the bounds.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Contracts
{
    internal interface ISyntaxEditorControl
    {
        string SelectedText { get; }

        void ReplaceSelectedText(string text);

        string PreviewReplaceSelectedText(string text);

        void ClearSelection();

        void EnsureCaretVisibility();

        System.Windows.Rect GetSelectedTextBounds();
    }
}
