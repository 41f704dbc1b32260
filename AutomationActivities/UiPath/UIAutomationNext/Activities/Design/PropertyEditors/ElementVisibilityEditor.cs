using System.Activities.Presentation.PropertyEditing;
using System.Windows;
using UiPath.Core.Activities.Design;

namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors
{
    /// <summary>
    /// Picks the visibility an element is searched with, by its display name.
    /// </summary>
    internal class ElementVisibilityEditor : PropertyValueEditor
    {
        public ElementVisibilityEditor()
        {
            InlineEditorTemplate = (DataTemplate)EditorResources.GetResources()["LocalizedEnumPropertyEditor"];
        }
    }
}
