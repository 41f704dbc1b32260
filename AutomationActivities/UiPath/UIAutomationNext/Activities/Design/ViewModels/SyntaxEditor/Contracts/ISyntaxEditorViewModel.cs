/*
 * Declares a bindable text editor contract with a syntax type, editing and selection flags, and
 * operations on the selected text.
 */
using System.ComponentModel;
using System.Windows;
using UiPath.Shared.Activities.Design.ViewModels.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.SyntaxEditor.Contracts
{
    public interface ISyntaxEditorViewModel: INotifyPropertyChanged, IBaseViewModel
    {
        SyntaxEditorType EditorType { get; set; }
        double Padding { get; }
        string Text { get; set; }
        string SelectedText { get; }
        bool IsReadOnly { get; set; }
        bool WordWrap { get; set; }
        bool EnableSelection { get; set; }
        bool AcceptsTab { get; set; }
        bool AcceptsMultiline { get; set; }
        void ClearSelection();
        void ReplaceSelectedText(string text);
        /// <summary>
        /// This is the string-returning counterpart of ReplaceSelectedText, which itself returns
        /// nothing.
        /// </summary>
        string PreviewReplaceSelectedText(string text);

        void EnsureCaretVisibility();

        /// <summary>
        /// Returns a WPF Rect from System.Windows, unlike the System.Drawing types used elsewhere.
        /// </summary>
        Rect GetSelectedTextBounds();
    }
}
