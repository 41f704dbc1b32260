using System.Activities.Presentation.PropertyEditing;
using System.Windows;
using UiPath.Core.Activities.Design;

namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors
{
    /// <summary>
    /// Edits a flags enum as the names of its set flags, separated by commas.
    /// </summary>
    internal class FlaggedEnumPropertyEditor : PropertyValueEditor
    {
        public FlaggedEnumPropertyEditor()
        {
            InlineEditorTemplate = (DataTemplate)EditorResources.GetResources()["FlaggedEnumPropertyEditor"];
        }
    }
}
