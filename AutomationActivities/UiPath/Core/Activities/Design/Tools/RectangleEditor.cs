using System.Activities.Presentation.PropertyEditing;
using System.Windows;

namespace UiPath.Core.Activities.Design.Tools
{
    /// <summary>
    /// Edits a rectangle argument: its text inline, the rectangle view in the extended editor.
    /// </summary>
    internal class RectangleEditor : ExtendedPropertyValueEditor
    {
        public RectangleEditor()
        {
            InlineEditorTemplate = EditorResources.GetResources()["RegionEditor"] as DataTemplate;
            ExtendedEditorTemplate = EditorResources.GetResources()["RegionExtendedEditorTemplate"] as DataTemplate;
        }
    }
}
