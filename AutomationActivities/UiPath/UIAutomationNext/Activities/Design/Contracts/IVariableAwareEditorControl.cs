/*
 * Editor control operations: focus, measuring text size, getting bounds, replacing a variable's
 * text, moving the caret to a variable's start or end, hiding and showing the caret, getting the
 * previous or next variable by offset, and checking for the document end.
 */
using UiPath.UIAutomationNext.Activities.Design.ViewModels.VariableAwareEditor.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Contracts
{
    internal interface IVariableAwareEditorControl
    {
        void Focus();

        System.Windows.Size GetTextSize(string text);

        System.Windows.Rect GetBounds();

        void ReplaceVariable(IVariablePreviewViewModel variable, string value);

        void MoveCaretToVariableStart(IVariablePreviewViewModel variable);

        void MoveCaretToVariableEnd(IVariablePreviewViewModel variable);

        void HideCaret();

        void ShowCaret();

        IVariablePreviewViewModel GetPreviousOffsetVariable();

        IVariablePreviewViewModel GetNextOffsetVariable();

        bool IsAtDocumentEnd();
    }
}
