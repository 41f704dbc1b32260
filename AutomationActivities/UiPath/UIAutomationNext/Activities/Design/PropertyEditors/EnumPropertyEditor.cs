using System.Activities.Presentation.PropertyEditing;
using System.Windows;
using UiPath.Core.Activities.Design;

namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors
{
    /// <summary>
    /// Picks the value of an enum argument, stored as a literal of the argument.
    /// </summary>
    internal class EnumPropertyEditor : PropertyValueEditor
    {
        public EnumPropertyEditor()
        {
            InlineEditorTemplate = (DataTemplate)EditorResources.GetResources()["EnumPropertyEditor"];
        }
    }
}
