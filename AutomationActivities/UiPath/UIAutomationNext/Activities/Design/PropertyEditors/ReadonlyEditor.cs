using System.Activities.Presentation.PropertyEditing;
using System.Windows;
using UiPath.Core.Activities.Design;

namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors
{
    /// <summary>
    /// Shows the value as text, with no way to change it.
    /// </summary>
    internal class ReadonlyEditor : PropertyValueEditor
    {
        public ReadonlyEditor()
        {
            InlineEditorTemplate = (DataTemplate)EditorResources.GetResources()["ReadonlyEditor"];
        }
    }
}
