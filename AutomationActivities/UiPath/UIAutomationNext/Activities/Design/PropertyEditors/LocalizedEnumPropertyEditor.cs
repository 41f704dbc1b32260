using System.Activities.Presentation.PropertyEditing;
using System.Windows;
using UiPath.Core.Activities.Design;

namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors
{
    /// <summary>
    /// Picks one value of an enum, each shown by its display name.
    /// </summary>
    internal class LocalizedEnumPropertyEditor : PropertyValueEditor
    {
        public LocalizedEnumPropertyEditor()
        {
            InlineEditorTemplate = (DataTemplate)EditorResources.GetResources()["LocalizedEnumPropertyEditor"];
        }
    }
}
