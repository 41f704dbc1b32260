using System.Activities.Presentation.Metadata;
using System.Activities.Presentation.PropertyEditing;
using System.ComponentModel;
using UiPath.UIAutomationNext.Activities.Design;
using UiPath.UIAutomationNext.Activities.Design.Configuration;

namespace UiPath.Core.Activities.Design
{
    public partial class DesignerMetadata
    {
        /// <summary>
        /// Gives the OCR engines' Language an editor that offers the engine's languages: the local
        /// engines list what is installed here, the cloud engines take any language name. The
        /// target models get the inline editors of the property editor registry, and their
        /// property resolver.
        /// </summary>
        private void AddPropertyEditors(AttributeTableBuilder builder)
        {
            var localLanguages = new EditorAttribute(typeof(OCREngineLanguageComboboxEditor), typeof(PropertyValueEditor));
            builder.AddCustomAttributes(typeof(GoogleOCR), nameof(GoogleOCR.Language), localLanguages);
            builder.AddCustomAttributes(typeof(MicrosoftOCR), nameof(MicrosoftOCR.Language), localLanguages);

            var cloudLanguages = new EditorAttribute(typeof(OCRLanguageComboboxEditor), typeof(PropertyValueEditor));
            builder.AddCustomAttributes(typeof(GoogleCloudOCR), nameof(GoogleCloudOCR.Language), cloudLanguages);
            builder.AddCustomAttributes(typeof(MicrosoftAzureComputerVisionOCR), nameof(MicrosoftAzureComputerVisionOCR.Language), cloudLanguages);

            var profile = Profile == nameof(StudioProfile.Business) ? StudioProfile.Business : StudioProfile.Normal;
            foreach (var editor in PropertyEditorRegistry.GetEditors(profile))
            {
                builder.AddCustomAttributes(editor.Type, editor.PropertyName, new EditorAttribute(editor.EditorType, editor.BaseEditorType));
            }
            PropertyEditorRegistry.RegisterResolver();
        }
    }
}
