/*
 * Creates OCR engine activities for the designer. When DesignerMetadata.HasSettings is false, the
 * generic base fills Language and Scale from the UIAArgumentSettingAttribute defaults declared on
 * those properties. Engine-specific subclasses call the base first and then add their own presets.
 * CreateGoogleEngine reuses GoogleOCRFactory to build a Google engine wrapped as an ActivityFunc
 * that maps an Image to rectangle-text pairs.
 */
namespace UiPath.Core.Activities.Design
{
    using System.Activities;
    using System.Activities.Presentation;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Windows;
    using OCR.Contracts;
    using Properties;
    using Shared.Activities.Services;
    using UIAutomationNext.Attributes;
    using UIAutomationNext.Enums;
    using Vision.OCR;
    using Image = UiPath.Core.Image;

    public abstract class OCREngineFactory<T> : IActivityTemplateFactory<T>
        where T : OCREngineActivity, new()
    {
        public virtual T Create(DependencyObject target, IDataObject dataObject)
        {
            var activity = new T();

            if (!DesignerMetadata.HasSettings)
            {
                var activityType = typeof(T);

                // Language is filled only while still null, so a value set by the activity's
                // constructor is kept. If the property or attribute is absent, the
                // null-conditional chain yields null and Language stays null.
                if (activity.Language == null)
                    activity.Language = (string)activityType.GetProperty("Language")?.GetCustomAttribute<UIAArgumentSettingAttribute>()?.DefaultValue;

                // Scale changes only when the default exists and parses as a double, because
                // double.TryParse returns false for null or unparsable text.
                var defaultScale = activityType.GetProperty("Scale")?.GetCustomAttribute<UIAArgumentSettingAttribute>()?.DefaultValue?.ToString();
                if (double.TryParse(defaultScale, out var scale))
                    activity.Scale = scale;
            }

            return activity;
        }
    }

    public sealed class OCREngineFactory
    {
        public static ActivityFunc<Image, IEnumerable<KeyValuePair<Rectangle, string>>> CreateGoogleEngine(bool extractWords)
        {
            var pathArg = new DelegateInArgument<Image>("Image");

            // The factory is called with null target and data object. With HasSettings false it
            // first sets Profile to Standard, which is then overwritten with Plain below.
            var googleOCR = new GoogleOCRFactory().Create(null, null);
            // This uses the same name, "Image", as the delegate argument created above.
            googleOCR.Image = ArgumentFactoryHelper.CreateValueArgument<Image>("Image");
            googleOCR.ExtractWords = extractWords;
            googleOCR.Profile = OCRProfile.Plain;
            googleOCR.DisplayName = UiPath_Core_Activities_Design.GoogleOCRDisplayName;

            var result = new ActivityFunc<Image, IEnumerable<KeyValuePair<Rectangle,string>>>
            {
                Argument = pathArg,
                Handler = googleOCR
            };
            return result;
        }
    }

    [ActivityFiltering(ActivityFilterType.Code)]
    public sealed class GoogleOCRFactory : OCREngineFactory<GoogleOCR>
    {
        /// <summary>
        /// The base runs first, so Language and Scale defaults are already applied before the
        /// profile is set.
        /// </summary>
        public override GoogleOCR Create(DependencyObject target, IDataObject dataObject)
        {
            var activity = base.Create(target, dataObject);

            if (!DesignerMetadata.HasSettings)
            {
                activity.Profile = OCRProfile.Standard;
            }

            return activity;
        }
    }

    [Browsable(false)]
    [ActivityFiltering(ActivityFilterType.Code)]
     public sealed class MicrosoftOCRFactory : OCREngineFactory<MicrosoftOCR>
     {
         public override MicrosoftOCR Create(DependencyObject target, IDataObject dataObject)
         {
             var activity = base.Create(target, dataObject);

             if (!DesignerMetadata.HasSettings)
             {
                 activity.Profile = OCRProfile.Standard;
             }

             return activity;
         }
     }

    /// <summary>
    /// This factory adds no presets of its own, so only the generic Language and Scale defaults
    /// apply.
    /// </summary>
    [ActivityFiltering(ActivityFilterType.Code)]
    public sealed class GoogleCloudOCRFactory : OCREngineFactory<GoogleCloudOCR>
    {
    }

    [ActivityFiltering(ActivityFilterType.Code)]
    public sealed class MicrosoftAzureComputerVisionOCRFactory : OCREngineFactory<MicrosoftAzureComputerVisionOCR>
    {
    }
}
