using System.Activities.Presentation.PropertyEditing;
using System.Windows;
using UiPath.Core.Activities.Design;

namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors
{
    /// <summary>
    /// Edits an argument as an expression of its type.
    /// </summary>
    internal class TextEditor : PropertyValueEditor
    {
        public TextEditor()
        {
            InlineEditorTemplate = (DataTemplate)EditorResources.GetResources()["TextEditor"];
        }
    }
}
