using System.Activities.Presentation.PropertyEditing;
using System.Windows;
using UiPath.Core.Activities.Design;

namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors
{
    /// <summary>
    /// Edits a flag with a check box, as the bool editor does.
    /// </summary>
    internal class BoolPropertyEditor : PropertyValueEditor
    {
        public BoolPropertyEditor()
        {
            InlineEditorTemplate = (DataTemplate)EditorResources.GetResources()["BoolEditor"];
        }
    }
}
