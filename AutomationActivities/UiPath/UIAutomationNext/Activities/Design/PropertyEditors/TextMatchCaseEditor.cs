using System.Activities.Presentation.PropertyEditing;
using System.Windows;
using UiPath.Core.Activities.Design;

namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors
{
    /// <summary>
    /// Edits the text a target is found by as an expression, as the text editor does.
    /// </summary>
    internal class TextMatchCaseEditor : PropertyValueEditor
    {
        public TextMatchCaseEditor()
        {
            InlineEditorTemplate = (DataTemplate)EditorResources.GetResources()["TextEditor"];
        }
    }
}
