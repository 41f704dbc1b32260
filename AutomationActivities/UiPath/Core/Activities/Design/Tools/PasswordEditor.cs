using System.Activities.Presentation.PropertyEditing;
using System.Windows;

namespace UiPath.Core.Activities.Design.Tools
{
    /// <summary>
    /// Edits a password argument in a password box, so the text is never shown.
    /// </summary>
    internal class PasswordEditor : PropertyValueEditor
    {
        public PasswordEditor()
        {
            InlineEditorTemplate = EditorResources.GetResources()["PasswordEditor"] as DataTemplate;
        }
    }
}
