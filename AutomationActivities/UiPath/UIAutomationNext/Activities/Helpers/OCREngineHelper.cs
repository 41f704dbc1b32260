/*
 * Maps OCR engine activity types, keyed by their assembly-and-type strings, to localized display
 * names. From such a string it builds an ActivityFunc whose handler is a new instance of that
 * engine activity; the func takes an image and yields rectangles paired with text. The display
 * name comes from the mapping, or from the type when the type is not mapped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Activities;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.Core.Activities;
using UiPath.UIAutomationNext.Properties;
using UiPath.Shared.Activities;
using UiPath.Shared.Activities.Services;
using UiPath.OCR.Contracts;
using Image = UiPath.Core.Image;

namespace UiPath.UIAutomationNext.Activities.Helpers
{
    internal static class OCREngineHelper
    {
        /// <summary>
        /// Mapping of the UiPath.Core.Activities types to their display names.
        /// Elements are defined as KeyValuePair<type assembly qualified name, display name>.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, string> OcrEngineMapping = new Dictionary<string, string>()
        {
            { typeof(GoogleOCR).GetAssemblyAndType(), UiPath_UIAutomationNext.GoogleOCRDisplayName },
            { typeof(GoogleCloudOCR).GetAssemblyAndType(), UiPath_UIAutomationNext.GoogleCloudOCRDisplayName },
            { typeof(MicrosoftOCR).GetAssemblyAndType(), UiPath_UIAutomationNext.MicrosoftOCRDisplayName },
            { typeof(MicrosoftAzureComputerVisionOCR).GetAssemblyAndType(), UiPath_UIAutomationNext.MicrosoftAzureComputerVisionOCRDisplayName }
        };

        /// <summary>
        /// Returns null for a null string, for a type name that Type.GetType cannot resolve, and
        /// for a type that is not both an IOCREngineActivity and an Activity.
        /// Activator.CreateInstance needs a public parameterless constructor.
        /// </summary>
        public static ActivityFunc<Image, IEnumerable<KeyValuePair<Rectangle, string>>> GetOcrEngineFromType(string type)
        {
            if (type is null)
            {
                return null;
            }

            var ocrActivityType = System.Type.GetType(type);
            if (ocrActivityType is null)
            {
                return null;
            }

            if (Activator.CreateInstance(ocrActivityType) is not IOCREngineActivity activity || activity is not Activity activityInstance)
            {
                return null;
            }
            // The handler's Image argument and the delegate argument created below both use the
            // name Image.
            activity.Image = ArgumentFactoryHelper.CreateValueArgument<Image>(nameof(activity.Image));
            activityInstance.DisplayName = GetEngineDisplayName(type) ?? ocrActivityType.DisplayName();

            var function = new DelegateInArgument<Image>(nameof(activity.Image));

            return new ActivityFunc<Image, IEnumerable<KeyValuePair<Rectangle, string>>> { Argument = function, Handler = activityInstance };
        }

        /// <summary>
        /// Returns null for engines not in the mapping.
        /// </summary>
        internal static string GetEngineDisplayName(string engineAssemblyAndType) => OcrEngineMapping.TryGetValue(engineAssemblyAndType, out var engineDisplayName) ? engineDisplayName : null;
    }
}
