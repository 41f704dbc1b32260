using System.Activities.Presentation.PropertyEditing;
using System.Windows;
using UiPath.Core.Activities.Design;

namespace UiPath.UIAutomationNext.Activities.Design.PropertyEditors
{
    /// <summary>
    /// Picks the mode the execution is verified with, by its display name.
    /// </summary>
    internal class VerifyExecutionModeEditor : PropertyValueEditor
    {
        public VerifyExecutionModeEditor()
        {
            InlineEditorTemplate = (DataTemplate)EditorResources.GetResources()["LocalizedEnumPropertyEditor"];
        }
    }
}
