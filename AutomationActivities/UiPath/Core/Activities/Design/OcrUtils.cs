/*
 * Maps OCR engine type names to display names and builds the default OCR function used at design
 * time. The default comes from the DefaultOCREngine setting. With an editing context the setting
 * is read from the context, and without one it is read from global property settings. The named
 * type is instantiated, given an Image input and a display name, and wrapped as an ActivityFunc.
 * If the setting is missing, the type cannot be resolved or the instance is the wrong kind, the
 * Google engine is returned instead.
 */
using System;
using System.Activities;
using System.Activities.Presentation;
using System.Collections.Generic;
using System.Drawing;
using UiPath.OCR.Contracts;
using UiPath.Shared.Activities.Design.Extensions;
using UiPath.Shared.Activities.Services;
using UiPath.Shared.Contracts;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.Core.Activities.Design
{
    public static class OcrUtils
    {
        /// <summary>
        /// Holds the same engines as OcrEngineMapping plus the embedded engine, which is keyed by
        /// its display name rather than by an assembly-qualified type name.
        /// </summary>
        public static IReadOnlyDictionary<string, string> OcrEngineMappingWithEmbedded = new Dictionary<string, string>
        {
            { UiPath_UIAutomationNext.EmbeddedOCRDisplayName, UiPath_UIAutomationNext.EmbeddedOCRDisplayName },
            { typeof(GoogleOCR).GetAssemblyAndType(), Core.Activities.Design.Properties.UiPath_Core_Activities_Design.GoogleOCRDisplayName },
            { typeof(GoogleCloudOCR).GetAssemblyAndType(), Core.Activities.Design.Properties.UiPath_Core_Activities_Design.GoogleCloudOCRDisplayName },
            { typeof(MicrosoftOCR).GetAssemblyAndType(), Core.Activities.Design.Properties.UiPath_Core_Activities_Design.MicrosoftOCRDisplayName },
            { typeof(MicrosoftAzureComputerVisionOCR).GetAssemblyAndType(), Core.Activities.Design.Properties.UiPath_Core_Activities_Design.MicrosoftAzureComputerVisionOCRDisplayName },
        };

        public static readonly IReadOnlyDictionary<string, string> OcrEngineMapping = new Dictionary<string, string>
        {
            { typeof(GoogleOCR).GetAssemblyAndType(), Core.Activities.Design.Properties.UiPath_Core_Activities_Design.GoogleOCRDisplayName },
            { typeof(GoogleCloudOCR).GetAssemblyAndType(), Core.Activities.Design.Properties.UiPath_Core_Activities_Design.GoogleCloudOCRDisplayName },
            { typeof(MicrosoftOCR).GetAssemblyAndType(), Core.Activities.Design.Properties.UiPath_Core_Activities_Design.MicrosoftOCRDisplayName },
            { typeof(MicrosoftAzureComputerVisionOCR).GetAssemblyAndType(), Core.Activities.Design.Properties.UiPath_Core_Activities_Design.MicrosoftAzureComputerVisionOCRDisplayName },
        };

        /// <summary>
        /// Consulted only after OcrEngineMapping misses, inside GetEngineDisplayName.
        /// </summary>
        public readonly static IReadOnlyDictionary<string, string> ObsoleteOcrEngineMapping = new Dictionary<string, string>
        {
            { typeof(MicrosoftCloudOCR).GetAssemblyAndType(), Core.Activities.Design.Properties.UiPath_Core_Activities_Design.MicrosoftCloudOCRDisplayName },
        };

        /// <summary>
        /// Current engines are checked before obsolete ones. An unknown name returns null, so the
        /// caller falls back to the type's own display name.
        /// </summary>
        internal static string GetEngineDisplayName(string engineAssemblyAndType)
        {
            if (OcrEngineMapping.TryGetValue(engineAssemblyAndType, out var value))
                return value;
            //ReSharper disable once ConvertIfStatementToReturnStatement
            if (ObsoleteOcrEngineMapping.TryGetValue(engineAssemblyAndType, out var oldValue))
                return oldValue;
            return null;
        }

        public const string OcrEngine = "OCREngine";

        public static ActivityFunc<Image, IEnumerable<KeyValuePair<Rectangle, string>>> GetSettingsEngineOrDefault(EditingContext context)
        {
            string engineSettingValue;
            // A setting that is missing from whichever source is used sends the call straight to
            // the Google engine fallback.
            if (context == null
                    ? !PropertySettings.TryGetSettingsValue<string>("DefaultOCREngine", out engineSettingValue)
                    : !context.TryGetSetting<string>("DefaultOCREngine", out engineSettingValue))
                return OCREngineFactory.CreateGoogleEngine(true);

            // Type.GetType returns null for a name it cannot resolve, and that null leads to the
            // Google fallback.
            var ocrEngineType = Type.GetType(engineSettingValue);
            if (ocrEngineType == null)
                return OCREngineFactory.CreateGoogleEngine(true);

            // The instance must be both an IOCREngineActivity and an Activity, since the Activity
            // view becomes the func's handler.
            if (!(Activator.CreateInstance(ocrEngineType) is IOCREngineActivity ocrEngineActivity) ||
                ocrEngineActivity is not Activity ocrEngineActivityChild)
                return OCREngineFactory.CreateGoogleEngine(true);

            // The expression name Image matches the DelegateInArgument named Image below, so the
            // engine reads the image that is passed into the func.
            ocrEngineActivity.Image = ArgumentFactoryHelper.CreateValueArgument<Image>("Image");
            //also update display name
            ocrEngineActivityChild.DisplayName = GetEngineDisplayName(engineSettingValue) ??
                                                 ocrEngineType.DisplayName();
            var imageArgument = new DelegateInArgument<Image>("Image");
            var foundTextListFunc = new ActivityFunc<Image, IEnumerable<KeyValuePair<Rectangle, string>>>
            {
                Argument = imageArgument,
                Handler = ocrEngineActivityChild
            };
            return foundTextListFunc;
        }
    }
}
