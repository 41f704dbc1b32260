/*
 * Registers the package's Studio project settings and reads one of them back. Publish creates a
 * single SettingsFactory and builds two categories, OCR and then UI Automation, before handing
 * each to api.Settings.AddCategory. Each builder creates a category, then adds each section to it,
 * then adds that section's settings. Most setting keys are composed as PackageKey, a section type
 * name and a property name joined by dots via nameof, so renaming those types or properties
 * changes the stored keys. IsScreenshotCaptureEnabled reads one stored value through
 * GetValueOrDefault and falls back to true when nothing can be read.
 */
using System.Linq;
using System;
using UiPath.Core;
using UiPath.Core.Activities;
using UiPath.Core.Activities.Design.Properties;
using UiPath.Shared.Contracts;
using UiPath.Studio.Activities.Api.Settings;
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Enums;
using UiPath.Vision.Core.OCR;
using UiPath.Vision.OCR;
using UiPath.Vision;

namespace UiPath.Core.Activities.Design
{
    internal static partial class Settings
    {
        /// <summary>
        /// Key of the OCR category only. The setting keys inside the OCR engine sections are still
        /// built from PackageKey, so this key does not prefix them.
        /// </summary>
        private const string OcrKey = "UiPath.UiAutomation.Activities.OCR";
        /// <summary>
        /// Used both as the key of the UI Automation category and as the dotted prefix of most
        /// setting keys in both tabs, for example PackageKey + ".Browser.Private".
        /// </summary>
        private static readonly string PackageKey = "UiPath.UiAutomation.Activities";
        /// <summary>
        /// Default value of the default OCR engine selector, whose allowed values are the keys of
        /// OcrUtils.OcrEngineMapping. It has the form of a type name, a comma, then an assembly
        /// name.
        /// </summary>
        private static readonly string UiPathDocumentOcrEngineKey = "UiPath.OCR.Activities.UiPathDocumentOCR, UiPath.OCR.Activities";

        /// <summary>
        /// Returns the stored value for the Generic section's CaptureScreenshots key, or true when
        /// GetValueOrDefault finds none. The fallback true matches the default registered for
        /// Generic.CaptureScreenshots in CreateUiAutomationTab, so both should be changed together.
        /// </summary>
        public static bool IsScreenshotCaptureEnabled()
        {
            return GetValueOrDefault(Property.GetKey("Generic", "CaptureScreenshots"), defaultValue: true);
        }

        /// <summary>
        /// Builds and registers both settings categories. The OCR category is added before the UI
        /// Automation category. Each tab is fully populated through api.Settings before AddCategory
        /// receives it.
        /// </summary>
        internal static void Publish(IWorkflowDesignApi api)
        {
            // One factory instance is shared by both tab builders.
            var factory = new SettingsFactory();

            // OCR Options section
            api.Settings.AddCategory(CreateOCRTab(factory, api.Settings));

            // UI Automation Options
            api.Settings.AddCategory(CreateUiAutomationTab(factory, api.Settings));
        }

        /// <summary>
        /// Thin wrapper over PropertySettings.TryGetSettingsValue. When the lookup reports failure,
        /// its out value is ignored and defaultValue is returned instead. For example, with no
        /// value stored under the CaptureScreenshots key, IsScreenshotCaptureEnabled gets true.
        /// </summary>
        private static T GetValueOrDefault<T>(string key, T defaultValue)
        {
            // The result is used only when TryGetSettingsValue returns true, whatever the out
            // variable holds otherwise.
            if (PropertySettings.TryGetSettingsValue<T>(key, out var value))
            {
                return value;
            }

            return defaultValue;
        }

        /// <summary>
        /// Builds the OCR category with six sections, in this order: a generic section holding the
        /// default engine, an Application Card section, then one section each for Google Cloud OCR,
        /// Google OCR, Microsoft OCR and Microsoft Azure Computer Vision. The first two sections
        /// are created as design-time, the two Google sections explicitly as not design-time, and
        /// the two Microsoft sections take the factory's default. The populated category is
        /// returned for Publish to register.
        /// </summary>
        private static SettingsCategory CreateOCRTab(SettingsFactory factory, IActivitiesSettingsService settingsApi)
        {
            // The category reuses the generic section's description resource as its own
            // description.
            var ocrCategory = factory.CreateCategory(OcrKey, UiPath_Core_Activities_Design.CategoryOCR, UiPath_Core_Activities_Design.SectionOCRGenericDescription);

            // Generic OCR section, created as design-time, holding the package-wide default engine
            // selector.
            var ocrMainSection = factory.CreateCategorySection(key: "OCRGeneric", UiPath_Core_Activities_Design.SectionGenericDisplayName, UiPath_Core_Activities_Design.SectionOCRGenericDescription, isDesignTime: true);

            // The section is attached to the category before any setting is added to it, the same
            // order every section below follows.
            settingsApi.AddSection(ocrCategory, ocrMainSection);

            // Unlike the engine sections below, this key is only nameof of the resource property,
            // the bare text "DefaultOCREngine" with no PackageKey prefix. The allowed values are
            // the keys of OcrEngineMapping, and the default is UiPathDocumentOcrEngineKey.
            var defaultOcrEngineSetting = factory.CreateValueSelectorDescription(
                nameof(Activities.Properties.UiPath_Core_Activities.DefaultOCREngine),
                OcrUtils.OcrEngineMapping.Keys.ToArray(),
                UiPathDocumentOcrEngineKey,
                Activities.Properties.UiPath_Core_Activities.DefaultOCREngine);
            // Stored values are mapping keys; OcrUtils.GetEngineDisplayName turns each one into
            // the label the selector shows.
            defaultOcrEngineSetting.GetDisplayValue = OcrUtils.GetEngineDisplayName;

            settingsApi.AddSetting(ocrMainSection, defaultOcrEngineSetting);

            // appcard OCR
            var appCardOcrSection = factory.CreateCategorySection(key: "ApplicationCard",
                UIAutomationNext.Properties.UiPath_UIAutomationNext.ActivityNameApplicationCard,
                UIAutomationNext.Properties.UiPath_UIAutomationNext.SectionApplicationCardDescription,
                true);

            settingsApi.AddSection(ocrCategory, appCardOcrSection);

            // Collapses OcrEngineMappingWithEmbedded to one value per key, keeping the first value
            // seen, so ToDictionary cannot meet a duplicate key. For example, entries (K, A) and
            // (K, B) become a single K mapped to A.
            var ocrEngines = OcrUtils.OcrEngineMappingWithEmbedded.GroupBy(kv => kv.Key)
                    .ToDictionary(g => g.Key, g => g.First().Value);
            // Allowed values of the app-card selector, taken from the deduplicated keys in the
            // dictionary's enumeration order.
            string[] names = ocrEngines.Keys.ToArray();

            // Key is again the bare nameof text, here "DefaultAppCardOCREngine". The default value
            // comes from the EmbeddedOCRDisplayName resource string rather than from names.
            var appCardDefaultOcrEngineSetting = factory.CreateValueSelectorDescription(
                nameof(UIAutomationNext.Properties.UiPath_UIAutomationNext.DefaultAppCardOCREngine),
                names,
                UIAutomationNext.Properties.UiPath_UIAutomationNext.EmbeddedOCRDisplayName,
                UIAutomationNext.Properties.UiPath_UIAutomationNext.DefaultAppCardOCREngine);
            // Display lookup over the deduplicated map. A value that is a key of ocrEngines shows
            // its mapped text; any other value, such as one stored under a key no longer in the
            // map, yields null.
            appCardDefaultOcrEngineSetting.GetDisplayValue = val =>
            {
                if (ocrEngines.TryGetValue(val, out var translatedKey))
                {
                    return translatedKey;
                }

                return null;
            };
            // Marks this setting as design-time, the same flag its section was created with.
            appCardDefaultOcrEngineSetting.IsDesignTime = true;

            settingsApi.AddSetting(appCardOcrSection, appCardDefaultOcrEngineSetting);

            // Google Cloud OCR
            var googleCloudOCRSection = factory.CreateCategorySection(key: nameof(GoogleCloudOCR),
                UiPath_Core_Activities_Design.GoogleCloudOCRDisplayName,
                UiPath_Core_Activities_Design.SectionGoogleCloudOCRDescription,
                isDesignTime: false);

            settingsApi.AddSection(ocrCategory, googleCloudOCRSection);

            // For example, this key resolves to
            // "UiPath.UiAutomation.Activities.GoogleCloudOCR.ApiKey". The value starts empty.
            var apiKeySetting = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(GoogleCloudOCR)}.{nameof(GoogleCloudOCR.ApiKey)}",
                defaultValue: "",
                displayName: Activities.Properties.UiPath_Core_Activities.ApiKey);

            settingsApi.AddSetting(googleCloudOCRSection, apiKeySetting);

            // Region choices are every name of GoogleCloudRegion, stored as that name. The default
            // is the name of GoogleCloudRegion.None.
            var regionNames = Enum.GetNames(typeof(GoogleCloudRegion));
            var regionSetting = factory.CreateValueSelectorDescription(
                key: $"{PackageKey}.{nameof(GoogleCloudOCR)}.{nameof(GoogleCloudOCR.Region)}",
                values: regionNames,
                defaultValue: Enum.GetName(typeof(GoogleCloudRegion), GoogleCloudRegion.None),
                displayName: Activities.Properties.UiPath_Core_Activities.GoogleCloudOcrRegion);
            // Identity display, so the raw enum names appear in the selector as stored.
            regionSetting.GetDisplayValue = s => s;

            settingsApi.AddSetting(googleCloudOCRSection, regionSetting);

            // Scale defaults to the double 1.0. The same default is used by the Google OCR,
            // Microsoft OCR and Azure scale settings, each under its own key.
            var scaleSetting = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(GoogleCloudOCR)}.{nameof(GoogleCloudOCR.Scale)}",
                defaultValue: 1.0,
                displayName: Activities.Properties.UiPath_Core_Activities.Scale);

            settingsApi.AddSetting(googleCloudOCRSection, scaleSetting);

            // The cast gives the null default the type string, so the call resolves as a string
            // setting instead of leaving the default untyped.
            var languageListSetting = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(GoogleCloudOCR)}.{nameof(GoogleCloudOCR.Language)}",
                defaultValue: (string)null,
                displayName: Activities.Properties.UiPath_Core_Activities.Language);

            settingsApi.AddSetting(googleCloudOCRSection, languageListSetting);

            // Google OCR section
            var googleOCRSection = factory.CreateCategorySection(key: nameof(GoogleOCR),
                UiPath_Core_Activities_Design.GoogleOCRDisplayName,
                UiPath_Core_Activities_Design.SectionGoogleOCRDescription,
                isDesignTime: false);

            settingsApi.AddSection(ocrCategory, googleOCRSection);

            // Allowed and denied character filters are separate settings, and both start empty.
            var googleOcrAllowedCharsSetting = factory.CreateValueEditorDescription(
                $"{PackageKey}.{nameof(GoogleOCR)}.{nameof(GoogleOCR.AllowedCharacters)}",
                "",
                Activities.Properties.UiPath_Core_Activities.AllowedCharacters);

            settingsApi.AddSetting(googleOCRSection, googleOcrAllowedCharsSetting);

            var googleOcrDeniedCharsSetting = factory.CreateValueEditorDescription(
                $"{PackageKey}.{nameof(GoogleOCR)}.{nameof(GoogleOCR.DeniedCharacters)}",
                "",
                Activities.Properties.UiPath_Core_Activities.DeniedCharacters);

            settingsApi.AddSetting(googleOCRSection, googleOcrDeniedCharsSetting);

            // Invert is a boolean setting defaulting to false.
            var googleOcrInvertSetting = factory.CreateValueEditorDescription(
                $"{PackageKey}.{nameof(GoogleOCR)}.{nameof(GoogleOCR.Invert)}",
                false,
                Activities.Properties.UiPath_Core_Activities.Invert);

            settingsApi.AddSetting(googleOCRSection, googleOcrInvertSetting);

            // Profile choices are every OCRProfile name, stored as that name, with Plain as the
            // default. The Microsoft OCR section repeats this selector under its own key.
            var googleOcrProfileSetting = factory.CreateValueSelectorDescription(
                $"{PackageKey}.{nameof(GoogleOCR)}.{nameof(GoogleOCR.Profile)}",
                Enum.GetNames(typeof(OCRProfile)),
                Enum.GetName(typeof(OCRProfile), OCRProfile.Plain),
                Activities.Properties.UiPath_Core_Activities.Profile);
            // Identity display, so the profile names are shown exactly as stored.
            googleOcrProfileSetting.GetDisplayValue = v => v;
            settingsApi.AddSetting(googleOCRSection, googleOcrProfileSetting);

            var googleOcrScaleSetting = factory.CreateValueEditorDescription(
                $"{PackageKey}.{nameof(GoogleOCR)}.{nameof(GoogleOCR.Scale)}",
                defaultValue: 1.0,
                displayName: Activities.Properties.UiPath_Core_Activities.Scale);

            settingsApi.AddSetting(googleOCRSection, googleOcrScaleSetting);

            // Language defaults to "eng" here. Microsoft OCR uses "en" and Azure uses
            // "AutoDetect", so each engine keeps its own language format.
            var googleOcrLanguageSetting = factory.CreateValueEditorDescription(
                $"{PackageKey}.{nameof(GoogleOCR)}.{nameof(GoogleOCR.Language)}",
                "eng",
                Activities.Properties.UiPath_Core_Activities.Language);

            settingsApi.AddSetting(googleOCRSection, googleOcrLanguageSetting);

            // Microsoft OCR section
            var microsoftOcrSection = factory.CreateCategorySection(key: nameof(MicrosoftOCR),
                UiPath_Core_Activities_Design.MicrosoftOCRDisplayName,
                UiPath_Core_Activities_Design.SectionMicrosoftOCRDescription);

            settingsApi.AddSection(ocrCategory, microsoftOcrSection);

            // Same OCRProfile selector as Google OCR, stored under the MicrosoftOCR key prefix.
            var microsoftOcrProfileSetting = factory.CreateValueSelectorDescription(
                $"{PackageKey}.{nameof(MicrosoftOCR)}.{nameof(MicrosoftOCR.Profile)}",
                Enum.GetNames(typeof(OCRProfile)),
                Enum.GetName(typeof(OCRProfile), OCRProfile.Plain),
                Activities.Properties.UiPath_Core_Activities.Profile);
            microsoftOcrProfileSetting.GetDisplayValue = v => v;

            settingsApi.AddSetting(microsoftOcrSection, microsoftOcrProfileSetting);

            var microsoftOcrScaleSetting = factory.CreateValueEditorDescription(
                $"{PackageKey}.{nameof(MicrosoftOCR)}.{nameof(MicrosoftOCR.Scale)}",
                defaultValue: 1.0,
                displayName: Activities.Properties.UiPath_Core_Activities.Scale);

            settingsApi.AddSetting(microsoftOcrSection, microsoftOcrScaleSetting);

            // Language defaults to "en" for this engine.
            var microsoftOcrLanguageSetting = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(MicrosoftOCR)}.{nameof(MicrosoftOCR.Language)}",
                defaultValue: "en",
                displayName: Activities.Properties.UiPath_Core_Activities.Language);

            settingsApi.AddSetting(microsoftOcrSection, microsoftOcrLanguageSetting);

            // Microsoft Azure Computer Vision section
            var microsoftAzureComputerVisionOCRSection = factory.CreateCategorySection(key: nameof(MicrosoftAzureComputerVisionOCR),
                UiPath_Core_Activities_Design.MicrosoftAzureComputerVisionOCRDisplayName,
                UiPath_Core_Activities_Design.SectionMicrosoftAzureComputerVisionOCRDescription);

            settingsApi.AddSection(ocrCategory, microsoftAzureComputerVisionOCRSection);

            // API key and endpoint both start empty; each has its own key under the
            // MicrosoftAzureComputerVisionOCR prefix.
            var microsoftAzureComputerVisionOcrApiKeySetting = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(MicrosoftAzureComputerVisionOCR)}.{nameof(MicrosoftAzureComputerVisionOCR.ApiKey)}",
                defaultValue: "",
                displayName: Activities.Properties.UiPath_Core_Activities.ApiKey);

            settingsApi.AddSetting(microsoftAzureComputerVisionOCRSection, microsoftAzureComputerVisionOcrApiKeySetting);

            var microsoftAzureComputerVisionOcrEndpointSetting = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(MicrosoftAzureComputerVisionOCR)}.{nameof(MicrosoftAzureComputerVisionOCR.Endpoint)}",
                defaultValue: "",
                displayName: Activities.Properties.UiPath_Core_Activities.Endpoint);

            settingsApi.AddSetting(microsoftAzureComputerVisionOCRSection, microsoftAzureComputerVisionOcrEndpointSetting);

            var microsoftAzureComputerVisionOcrScaleSetting = factory.CreateValueEditorDescription(
                $"{PackageKey}.{nameof(MicrosoftAzureComputerVisionOCR)}.{nameof(MicrosoftAzureComputerVisionOCR.Scale)}",
                defaultValue: 1.0,
                displayName: Activities.Properties.UiPath_Core_Activities.Scale);

            settingsApi.AddSetting(microsoftAzureComputerVisionOCRSection, microsoftAzureComputerVisionOcrScaleSetting);

            // Language defaults to the text "AutoDetect" rather than a language code.
            var microsoftAzureComputerVisionOcrLanguageSetting = factory.CreateValueEditorDescription(
                $"{PackageKey}.{nameof(MicrosoftAzureComputerVisionOCR)}.{nameof(MicrosoftAzureComputerVisionOCR.Language)}",
                defaultValue: "AutoDetect",
                displayName: Activities.Properties.UiPath_Core_Activities.Language);

            settingsApi.AddSetting(microsoftAzureComputerVisionOCRSection, microsoftAzureComputerVisionOcrLanguageSetting);

            // All sections and settings were already attached through settingsApi; Publish
            // registers the returned category.
            return ocrCategory;
        }

        /// <summary>
        /// Builds the classic UI Automation category, whose key is PackageKey itself. It adds
        /// thirteen sections in a fixed order, from Generic and Browser through to OtherActivities,
        /// each populated right after it is added. Setting keys use PackageKey plus the section
        /// type's nameof, so a property name can repeat across sections without collision:
        /// Generic.TimeoutMS and ElementExists.TimeoutMS are distinct keys.
        /// </summary>
        private static SettingsCategory CreateUiAutomationTab(SettingsFactory factory, IActivitiesSettingsService settingsApi)
        {
            var uiAutomationCategory = factory.CreateCategory(
                PackageKey,
                UiPath_Core_Activities_Design.CategoryUIAutomationClassic,
                UiPath_Core_Activities_Design.UiAutomationDescription);

            // Generic section:
            var genericSection = factory.CreateCategorySection(key: "Generic",
                displayName: UiPath_Core_Activities_Design.SectionGenericDisplayName,
                UiPath_Core_Activities_Design.SectionGenericDescription, true);

            settingsApi.AddSection(uiAutomationCategory, genericSection);

            // Integer defaults: DelayBeforeMS is 200 and DelayAfterMS is 300.
            var defaultDelayBeforeMS = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Generic)}.{nameof(Generic.DelayBeforeMS)}",
                defaultValue: 200,
                displayName: Activities.Properties.UiPath_Core_Activities.DelayBefore);
            settingsApi.AddSetting(genericSection, defaultDelayBeforeMS);

            var defaultDelayAfterMS = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Generic)}.{nameof(Generic.DelayAfterMS)}",
                defaultValue: 300,
                displayName: Activities.Properties.UiPath_Core_Activities.DelayAfter);
            settingsApi.AddSetting(genericSection, defaultDelayAfterMS);

            // Generic timeout defaults to 30000; with the MS suffix of the key, that is 30
            // seconds.
            var genericTimeoutMS = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Generic)}.{nameof(Generic.TimeoutMS)}",
                defaultValue: 30000,
                displayName: Activities.Properties.UiPath_Core_Activities.TimeoutMS);
            settingsApi.AddSetting(genericSection, genericTimeoutMS);

            // Choices are every WaitForReady name, with Interactive as the default. The display
            // delegate turns each stored name into its display text.
            var genericToWaitForReadySetting = factory.CreateValueSelectorDescription(
                key: $"{PackageKey}.{nameof(Generic)}.{nameof(Generic.WaitForReady)}",
                values: Enum.GetNames(typeof(WaitForReady)),
                defaultValue: Enum.GetName(typeof(WaitForReady), WaitForReady.Interactive),
                displayName: Activities.Properties.UiPath_Core_Activities.WaitForReady);
            genericToWaitForReadySetting.GetDisplayValue = EnumHelper.GetEnumDisplayName<WaitForReady>;
            settingsApi.AddSetting(genericSection, genericToWaitForReadySetting);

            // AlterIfDisabled is a boolean setting defaulting to false.
            var alterIfDisabled = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Generic)}.{nameof(Generic.AlterIfDisabled)}",
                defaultValue: false,
                displayName: Activities.Properties.UiPath_Core_Activities.AlterIfDisabled);
            settingsApi.AddSetting(genericSection, alterIfDisabled);

            // Defaults to true, the same value IsScreenshotCaptureEnabled falls back to when
            // nothing is stored.
            var genericCaptureScreenShotsEnabled = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Generic)}.{nameof(Generic.CaptureScreenshots)}",
                defaultValue: true,
                displayName: Activities.Properties.UiPath_Core_Activities.CaptureScreenshots);
            settingsApi.AddSetting(genericSection, genericCaptureScreenShotsEnabled);

            // Defaults to true, unlike most boolean settings in this tab.
            var showClosestMatchesInSearchErrorSetting = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Generic)}.{nameof(Generic.ShowClosestMatchesInSearchError)}",
                defaultValue: true,
                displayName: Activities.Properties.UiPath_Core_Activities.ShowClosestMatchesInSearchError);
            settingsApi.AddSetting(genericSection, showClosestMatchesInSearchErrorSetting);

            // Browser section:
            var browserSection = factory.CreateCategorySection("Browser",
                UiPath_Core_Activities_Design.SectionBrowserDisplayName,
                UiPath_Core_Activities_Design.SectionBrowserDescription);

            settingsApi.AddSection(uiAutomationCategory, browserSection);

            // Browser choices are every BrowserType name, with IE as the default.
            var browserBrowserName = factory.CreateValueSelectorDescription(
                key: $"{PackageKey}.{nameof(Browser)}.{nameof(Browser.BrowserType)}",
                values: Enum.GetNames(typeof(BrowserType)),
                defaultValue: Enum.GetName(typeof(BrowserType), BrowserType.IE),
                displayName: Activities.Properties.UiPath_Core_Activities.Browser);
            browserBrowserName.GetDisplayValue = EnumHelper.GetEnumDisplayName<BrowserType>;
            settingsApi.AddSetting(browserSection, browserBrowserName);

            // Private, NewSession, Hidden, NativeWebView2 and the simulate-click workaround are
            // all booleans that default to false.
            var browserPrivate = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Browser)}.{nameof(Browser.Private)}",
                defaultValue: false,
                displayName: Activities.Properties.UiPath_Core_Activities.Private);
            settingsApi.AddSetting(browserSection, browserPrivate);

            var browserNewSession = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Browser)}.{nameof(Browser.NewSession)}",
                defaultValue: false,
                displayName: Activities.Properties.UiPath_Core_Activities.NewSession);
            settingsApi.AddSetting(browserSection, browserNewSession);

            var browserHidden = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Browser)}.{nameof(Browser.Hidden)}",
                defaultValue: false,
                displayName: Activities.Properties.UiPath_Core_Activities.PropertyHidden);
            settingsApi.AddSetting(browserSection, browserHidden);

            var browserNativeWebView2 = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Browser)}.{nameof(Browser.NativeWebView2)}",
                defaultValue: false,
                displayName: UIAutomationNext.Properties.UiPath_UIAutomationNext.EnableWebView2NativeAutomation);
            settingsApi.AddSetting(browserSection, browserNativeWebView2);

            var browserEnableWorkaroundForSimulateClickMV3 = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Browser)}.{nameof(Browser.EnableWorkaroundForSimulateClickMV3)}",
                defaultValue: false,
                displayName: UIAutomationNext.Properties.UiPath_UIAutomationNext.EnableWorkaroundForSimulateClickMV3);
            settingsApi.AddSetting(browserSection, browserEnableWorkaroundForSimulateClickMV3);

            // Communication method choices are every CommMethod name, with Extension as the
            // default, displayed through EnumHelper.
            var browserCommunicationMethod = factory.CreateValueSelectorDescription(
                key: $"{PackageKey}.{nameof(Browser)}.{nameof(Browser.CommunicationMethod)}",
                values: Enum.GetNames(typeof(CommMethod)),
                defaultValue: Enum.GetName(typeof(CommMethod), CommMethod.Extension),
                displayName: Activities.Properties.UiPath_Core_Activities.CommunicationMethod);
            browserCommunicationMethod.GetDisplayValue = EnumHelper.GetEnumDisplayName<CommMethod>;
            settingsApi.AddSetting(browserSection, browserCommunicationMethod);

            // Folder mode defaults to BrowserUserDataFolderMode.Default; the companion path
            // setting below defaults to an empty string.
            var browseruserDataFolderMode = factory.CreateValueSelectorDescription(
                key: $"{PackageKey}.{nameof(Browser)}.{nameof(Browser.UserDataFolderMode)}",
                values: Enum.GetNames(typeof(BrowserUserDataFolderMode)),
                defaultValue: Enum.GetName(typeof(BrowserUserDataFolderMode), BrowserUserDataFolderMode.Default),
                displayName: Activities.Properties.UiPath_Core_Activities.UserDataFolderMode);
            browseruserDataFolderMode.GetDisplayValue = EnumHelper.GetEnumDisplayName<BrowserUserDataFolderMode>;
            settingsApi.AddSetting(browserSection, browseruserDataFolderMode);

            var browserUserDataFolderPath = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Browser)}.{nameof(Browser.UserDataFolderPath)}",
                defaultValue: string.Empty,
                displayName: Activities.Properties.UiPath_Core_Activities.UserDataFolderPath);

            settingsApi.AddSetting(browserSection, browserUserDataFolderPath);

            // Allowed values come from GetRuntimeBrowserValues, not from every NBrowserType name,
            // while the default and the display delegate are both based on NBrowserType.
            var browserRuntimeBrowser = factory.CreateValueSelectorDescription(
                key: $"{PackageKey}.{nameof(Browser)}.{nameof(Browser.RuntimeBrowser)}",
                values: GetRuntimeBrowserValues(),
                defaultValue: Enum.GetName(typeof(NBrowserType), NBrowserType.Default),
                displayName: Activities.Properties.UiPath_Core_Activities.PropertyRuntimeBrowser);
            browserRuntimeBrowser.GetDisplayValue = EnumHelper.GetEnumDisplayName<NBrowserType>;
            settingsApi.AddSetting(browserSection, browserRuntimeBrowser);

            // The Chrome and Edge command-line, executable-path and retry settings each carry both
            // a display name and a description resource.
            var browserExtraCmdLineArgs_Chrome = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Browser)}.{nameof(Browser.ExtraCmdLineArgs_Chrome)}",
                defaultValue: string.Empty,
                displayName: Activities.Properties.UiPath_Core_Activities.ExtraCmdLineArgs_Chrome,
                description: Activities.Properties.UiPath_Core_Activities.ExtraCmdLineArgs_Chrome_Description);

            settingsApi.AddSetting(browserSection, browserExtraCmdLineArgs_Chrome);

            var browserExtraCmdLineArgs_Edge = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Browser)}.{nameof(Browser.ExtraCmdLineArgs_Edge)}",
                defaultValue: string.Empty,
                displayName: Activities.Properties.UiPath_Core_Activities.ExtraCmdLineArgs_Edge,
                description: Activities.Properties.UiPath_Core_Activities.ExtraCmdLineArgs_Edge_Description);

            settingsApi.AddSetting(browserSection, browserExtraCmdLineArgs_Edge);

            var browserCustomExePath_Chrome = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Browser)}.{nameof(Browser.CustomExePath_Chrome)}",
                defaultValue: string.Empty,
                displayName: Activities.Properties.UiPath_Core_Activities.CustomExePath_Chrome,
                description: Activities.Properties.UiPath_Core_Activities.CustomExePath_Chrome_Description);

            settingsApi.AddSetting(browserSection, browserCustomExePath_Chrome);

            var browserCustomExePath_Edge = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Browser)}.{nameof(Browser.CustomExePath_Edge)}",
                defaultValue: string.Empty,
                displayName: Activities.Properties.UiPath_Core_Activities.CustomExePath_Edge,
                description: Activities.Properties.UiPath_Core_Activities.CustomExePath_Edge_Description);

            settingsApi.AddSetting(browserSection, browserCustomExePath_Edge);

            var browserEnableOpenBrowserRetry_Chrome = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Browser)}.{nameof(Browser.EnableOpenBrowserRetry_Chrome)}",
                defaultValue: false,
                displayName: Activities.Properties.UiPath_Core_Activities.EnableOpenBrowserRetry_Chrome,
                description: Activities.Properties.UiPath_Core_Activities.EnableOpenBrowserRetry_Chrome_Description);

            settingsApi.AddSetting(browserSection, browserEnableOpenBrowserRetry_Chrome);

            var browserEnableOpenBrowserRetry_Edge = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Browser)}.{nameof(Browser.EnableOpenBrowserRetry_Edge)}",
                defaultValue: false,
                displayName: Activities.Properties.UiPath_Core_Activities.EnableOpenBrowserRetry_Edge,
                description: Activities.Properties.UiPath_Core_Activities.EnableOpenBrowserRetry_Edge_Description);

            settingsApi.AddSetting(browserSection, browserEnableOpenBrowserRetry_Edge);

            // This key ends in Seconds and defaults to 60, unlike the millisecond settings
            // elsewhere in this tab.
            var browserOpenBrowserTimeout = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Browser)}.{nameof(Browser.OpenBrowserTimeoutSeconds)}",
                defaultValue: 60,
                displayName: Activities.Properties.UiPath_Core_Activities.OpenBrowserTimeout);

            settingsApi.AddSetting(browserSection, browserOpenBrowserTimeout);

            // Robot Logging section
            var loggingSection = factory.CreateCategorySection(key: "RobotLogging",
                displayName: UIAutomationNext.Properties.UiPath_UIAutomationNext.SectionLoggingDisplayName,
                description: UIAutomationNext.Properties.UiPath_UIAutomationNext.SectionLoggingDescription);

            settingsApi.AddSection(uiAutomationCategory, loggingSection);

            // LogTargetInfo is a boolean setting defaulting to false.
            var loggingLogTargetInfo = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(RobotLogging)}.{nameof(RobotLogging.LogTargetInfo)}",
                defaultValue: false,
                displayName: UiPath_Core_Activities_Design.LogTargetInfo);
            settingsApi.AddSetting(loggingSection, loggingLogTargetInfo);

            // Callout section
            var calloutSection = factory.CreateCategorySection(key: "Callout",
                UiPath_Core_Activities_Design.SectionCalloutDisplayName,
                UiPath_Core_Activities_Design.SectionCalloutDescription);

            settingsApi.AddSection(uiAutomationCategory, calloutSection);

            // Callout Timer defaults to 0.
            var calloutTimer = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Callout)}.{nameof(Callout.Timer)}",
                defaultValue: 0,
                displayName: Activities.Properties.UiPath_Core_Activities.Timer);
            settingsApi.AddSetting(calloutSection, calloutTimer);

            // Data Scrape section
            var dataScrapeSection = factory.CreateCategorySection(key: "DataScrape",
                UiPath_Core_Activities_Design.SectionDataScrapeDisplayName,
                UiPath_Core_Activities_Design.SectionDataScrapeDescription);

            settingsApi.AddSection(uiAutomationCategory, dataScrapeSection);

            // Delay between scraped pages defaults to 300, under the DataScrape key prefix.
            var dataScrapeDelayBetweenPagesMS = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(DataScrape)}.{nameof(DataScrape.DelayBetweenPagesMS)}",
                defaultValue: 300,
                displayName: Activities.Properties.UiPath_Core_Activities.DelayBetweenPagesMS);
            settingsApi.AddSetting(dataScrapeSection, dataScrapeDelayBetweenPagesMS);

            // Element Exists section
            var elementExistsSection = factory.CreateCategorySection(key: "ElementExists",
                UiPath_Core_Activities_Design.SectionElementExistsDisplayName,
                UiPath_Core_Activities_Design.SectionElementExistsDescription);

            settingsApi.AddSection(uiAutomationCategory, elementExistsSection);

            // Same 30000 default and display resource as the Generic timeout, but stored under the
            // ElementExists prefix, so the two values are set independently.
            var elementExistsTimeoutMS = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(ElementExists)}.{nameof(ElementExists.TimeoutMS)}",
                defaultValue: 30000,
                displayName: Activities.Properties.UiPath_Core_Activities.TimeoutMS);
            settingsApi.AddSetting(elementExistsSection, elementExistsTimeoutMS);

            // Highlight section
            var highlightSection = factory.CreateCategorySection(key: "Highlight",
                UiPath_Core_Activities_Design.SectionHighlightDisplayName,
                UiPath_Core_Activities_Design.SectionHighlightDescription);

            settingsApi.AddSection(uiAutomationCategory, highlightSection);

            // Highlight time defaults to 1000.
            var highlightTime = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Highlight)}.{nameof(Highlight.HighlightTime)}",
                defaultValue: 1000,
                displayName: Activities.Properties.UiPath_Core_Activities.HighlightTime);
            settingsApi.AddSetting(highlightSection, highlightTime);

            // KeyboardEvents section
            var keyboardEventsSection = factory.CreateCategorySection(key: "KeyboardEvents",
                UiPath_Core_Activities_Design.SectionKeyboardEventsDisplayName,
                UiPath_Core_Activities_Design.SectionKeyboardEventsDescription);

            settingsApi.AddSection(uiAutomationCategory, keyboardEventsSection);

            // The four keyboard booleans (send window messages, click before typing, empty field,
            // simulate type) all default to false.
            var keyboardEventsSendWindowMessages = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(KeyboardEvents)}.{nameof(KeyboardEvents.SendWindowMessages)}",
                defaultValue: false,
                displayName: Activities.Properties.UiPath_Core_Activities.SendWindowMessages);
            settingsApi.AddSetting(keyboardEventsSection, keyboardEventsSendWindowMessages);

            var keyboardEventsClickBeforeTyping = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(KeyboardEvents)}.{nameof(KeyboardEvents.ClickBeforeTyping)}",
                defaultValue: false,
                displayName: Activities.Properties.UiPath_Core_Activities.ClickBeforeTyping);
            settingsApi.AddSetting(keyboardEventsSection, keyboardEventsClickBeforeTyping);

            var keyboardEventsEmptyField = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(KeyboardEvents)}.{nameof(KeyboardEvents.EmptyField)}",
                defaultValue: false,
                displayName: Activities.Properties.UiPath_Core_Activities.EmptyField);
            settingsApi.AddSetting(keyboardEventsSection, keyboardEventsEmptyField);

            var keyboardEventsSimulateType = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(KeyboardEvents)}.{nameof(KeyboardEvents.SimulateType)}",
                defaultValue: false,
                displayName: Activities.Properties.UiPath_Core_Activities.SimulateType);
            settingsApi.AddSetting(keyboardEventsSection, keyboardEventsSimulateType);

            // SAP section
            var sapSection = factory.CreateCategorySection(key: "SAP",
                displayName: UIAutomationNext.Properties.UiPath_UIAutomationNext.SectionSAP,
                description: UIAutomationNext.Properties.UiPath_UIAutomationNext.SectionSAPDescription);

            settingsApi.AddSection(uiAutomationCategory, sapSection);

            // Of the three SAP booleans, only SapAdditionalScaling defaults to true.
            var sapEnforceHardTimeout = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(SAP)}.{nameof(SAP.EnforceHardTimeout)}",
                defaultValue: false,
                displayName: UIAutomationNext.Properties.UiPath_UIAutomationNext.EnforceHardTimeout);
            settingsApi.AddSetting(sapSection, sapEnforceHardTimeout);

            var sapSapAdditionalScaling = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(SAP)}.{nameof(SAP.SapAdditionalScaling)}",
                defaultValue: true,
                displayName: UIAutomationNext.Properties.UiPath_UIAutomationNext.SapAdditionalScaling);
            settingsApi.AddSetting(sapSection, sapSapAdditionalScaling);

            var sapEnableSapMonitoring = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(SAP)}.{nameof(SAP.EnableSapMonitoring)}",
                defaultValue: false,
                displayName: UIAutomationNext.Properties.UiPath_UIAutomationNext.EnableSapMonitoring);
            settingsApi.AddSetting(sapSection, sapEnableSapMonitoring);

            // SendHotkey section
            var sendHotkeySection = factory.CreateCategorySection(key: "SendHotkey",
                UiPath_Core_Activities_Design.SectionSendHotkeyDisplayName,
                UiPath_Core_Activities_Design.SectionSendHotkeyDescription);

            settingsApi.AddSection(uiAutomationCategory, sendHotkeySection);

            // Shares the SendWindowMessages display resource with the keyboard and mouse sections,
            // but has its own SendHotkey key.
            var sendHotkeySendWindowMessages = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(SendHotkey)}.{nameof(SendHotkey.SendWindowMessages)}",
                defaultValue: false,
                displayName: Activities.Properties.UiPath_Core_Activities.SendWindowMessages);

            settingsApi.AddSetting(sendHotkeySection, sendHotkeySendWindowMessages);

            // MouseEvents section
            var mouseEventsSection = factory.CreateCategorySection(key: "MouseEvents",
                UiPath_Core_Activities_Design.SectionMouseEventsDisplayName,
                UiPath_Core_Activities_Design.SectionMouseEventsDescription);

            settingsApi.AddSection(uiAutomationCategory, mouseEventsSection);

            // The three mouse booleans (send window messages, simulate click, simulate hover) all
            // default to false.
            var mouseEventsSendWindowMessages = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(MouseEvents)}.{nameof(MouseEvents.SendWindowMessages)}",
                defaultValue: false,
                displayName: Activities.Properties.UiPath_Core_Activities.SendWindowMessages);
            settingsApi.AddSetting(mouseEventsSection, mouseEventsSendWindowMessages);

            var mouseEventsSimulateClick = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(MouseEvents)}.{nameof(MouseEvents.SimulateClick)}",
                defaultValue: false,
                displayName: Activities.Properties.UiPath_Core_Activities.SimulateClick);
            settingsApi.AddSetting(mouseEventsSection, mouseEventsSimulateClick);

            var mouseEventsSimulateHover = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(MouseEvents)}.{nameof(MouseEvents.SimulateHover)}",
                defaultValue: false,
                displayName: Activities.Properties.UiPath_Core_Activities.SimulateHover);
            settingsApi.AddSetting(mouseEventsSection, mouseEventsSimulateHover);

            // Screenshot section
            var screenshotEventsSection = factory.CreateCategorySection(key: "Screenshot",
                UiPath_Core_Activities_Design.SectionScreenshotDisplayName,
                UiPath_Core_Activities_Design.SectionScreenshotDescription);

            settingsApi.AddSection(uiAutomationCategory, screenshotEventsSection);

            // Screenshot WaitBefore defaults to 300.
            var screenshotWaitBefore = factory.CreateValueEditorDescription(
                key: $"{PackageKey}.{nameof(Screenshot)}.{nameof(Screenshot.WaitBefore)}",
                defaultValue: 300,
                displayName: Activities.Properties.UiPath_Core_Activities.WaitBefore);
            settingsApi.AddSetting(screenshotEventsSection, screenshotWaitBefore);

            // OtherActivities section
            var otherActivitiesSection = factory.CreateCategorySection(key: "OtherActivities",
                UiPath_Core_Activities_Design.SectionOtherActivitiesDisplayName,
                UiPath_Core_Activities_Design.SectionOtherActivitiesDescription);

            settingsApi.AddSection(uiAutomationCategory, otherActivitiesSection);

            // Execution world choices are every NExecutionWorld name, with Page as the default.
            // The display name joins two resource strings with " - ".
            var otherActivitiesExecutionWorld = factory.CreateValueSelectorDescription(
                key: $"{PackageKey}.{nameof(OtherActivities)}.{nameof(OtherActivities.ExecutionWorld)}",
                values: Enum.GetNames(typeof(NExecutionWorld)),
                defaultValue: Enum.GetName(typeof(NExecutionWorld), NExecutionWorld.Page),
                displayName: $"{UIAutomationNext.Properties.UiPath_UIAutomationNext.ActivityNameInjectJsScript} - {UIAutomationNext.Properties.UiPath_UIAutomationNext.PropertyExecutionWorld}");
            otherActivitiesExecutionWorld.GetDisplayValue = EnumHelper.GetEnumDisplayName<NExecutionWorld>;

            settingsApi.AddSetting(otherActivitiesSection, otherActivitiesExecutionWorld);

            // Publish registers the returned category after the OCR category.
            return uiAutomationCategory;
        }

        /// <summary>
        /// Turns each entry of RuntimeBrowserTypes into a string with ToString and returns the
        /// results in the same order. These strings are the runtime browser selector's allowed
        /// stored values, and they are handed to the NBrowserType display delegate.
        /// </summary>
        private static string[] GetRuntimeBrowserValues()
        {
            return UIAutomationNext.Constants.RuntimeBrowserTypes.Select(b => b.ToString()).ToArray();
        }
    }
}
