using System.Activities.Presentation.Metadata;
using System.Activities.Presentation.PropertyEditing;
using System.ComponentModel;

namespace UiPath.Core.Activities.Design
{
    public partial class DesignerMetadata
    {
        /// <summary>
        /// Gives the OCR engines' Language an editor that offers the engine's languages: the local
        /// engines list what is installed here, the cloud engines take any language name.
        /// </summary>
        private void AddPropertyEditors(AttributeTableBuilder builder)
        {
            var localLanguages = new EditorAttribute(typeof(OCREngineLanguageComboboxEditor), typeof(PropertyValueEditor));
            builder.AddCustomAttributes(typeof(GoogleOCR), nameof(GoogleOCR.Language), localLanguages);
            builder.AddCustomAttributes(typeof(MicrosoftOCR), nameof(MicrosoftOCR.Language), localLanguages);

            var cloudLanguages = new EditorAttribute(typeof(OCRLanguageComboboxEditor), typeof(PropertyValueEditor));
            builder.AddCustomAttributes(typeof(GoogleCloudOCR), nameof(GoogleCloudOCR.Language), cloudLanguages);
            builder.AddCustomAttributes(typeof(MicrosoftAzureComputerVisionOCR), nameof(MicrosoftAzureComputerVisionOCR.Language), cloudLanguages);
        }
    }
}
