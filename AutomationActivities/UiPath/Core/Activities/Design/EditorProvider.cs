/*
 * Defines property editors for the workflow designer. Each one loads its editor templates by key
 * from the shared EditorResources dictionary. The `as` casts give a null template when a key maps
 * to something other than a DataTemplate.
 */
using System.Activities.Presentation.PropertyEditing;

namespace UiPath.Core.Activities.Design
{
    internal class OCREngineLanguageComboboxEditor : PropertyValueEditor
    {
        public OCREngineLanguageComboboxEditor()
        {
            InlineEditorTemplate = EditorResources.GetResources()["OCREngineLanguageCombobox"] as System.Windows.DataTemplate;
        }
    }

    internal class OCRLanguageComboboxEditor : PropertyValueEditor
    {
        public OCRLanguageComboboxEditor()
        {
            InlineEditorTemplate = EditorResources.GetResources()["OCRLanguageCombobox"] as System.Windows.DataTemplate;
        }
    }

    /// <summary>
    /// Also sets an extended template, so the property has a larger editor in addition to the
    /// inline one.
    /// </summary>
    internal class RegionEditor : ExtendedPropertyValueEditor
    {
        public RegionEditor()
        {
            InlineEditorTemplate = EditorResources.GetResources()["RegionEditor"] as System.Windows.DataTemplate;
            ExtendedEditorTemplate = EditorResources.GetResources()["RegionExtendedEditorTemplate"] as System.Windows.DataTemplate;
        }
    }
}
