using System.Activities.Presentation.PropertyEditing;
using System.Windows;
using UiPath.Core.Activities.Design;

namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors
{
    /// <summary>
    /// Edits a flag with a check box.
    /// </summary>
    internal class BoolEditor : PropertyValueEditor
    {
        public BoolEditor()
        {
            InlineEditorTemplate = (DataTemplate)EditorResources.GetResources()["BoolEditor"];
        }
    }
}
