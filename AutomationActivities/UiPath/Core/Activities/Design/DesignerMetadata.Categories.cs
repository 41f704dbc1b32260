/*
 * Attaches design-time metadata to activity types through an AttributeTableBuilder: property-grid
 * visibility, required-argument flags, toolbox category paths, a default generic type argument
 * with a feature attribute, and a display color for the SAP activities. Each method takes the
 * builder from its caller and only adds attributes to it; none returns a value. Category paths are
 * built by joining resource strings with dots. Three groups (OCR engines, most window activities
 * and SAP) switch to other paths when Profile equals "Business", and UseStudioXCategories picks
 * between two variants for the window and SAP groups. The feature attribute is built by reflection
 * from type names resolved in the assembly that holds WorkflowDesigner.
 */
using System.Activities.Presentation;
using System.Activities.Presentation.Metadata;
using System.ComponentModel;
using Resources = UiPath.Core.Activities.Design.Properties.UiPath_Core_Activities_Design;
using UiPath.UIAutomationNext.Activities.Design;

namespace UiPath.Core.Activities.Design
{
    public partial class DesignerMetadata : DesignerMetadataCore, IRegisterMetadata
    {
        /// <summary>
        /// Gives the open generic GetEventInfo&lt;&gt; a default type argument and tags it with the
        /// reflectively built feature attribute. Any exception from these steps is traced at Error
        /// level and not rethrown, so the method always returns normally to its caller.
        /// </summary>
        internal static void AddDefaultTypeArgumentAttribute(AttributeTableBuilder builder)
        {
            try
            {
                // Built before either AddCustomAttributes call, so a failed reflective lookup
                // reaches the catch before GetEventInfo<> receives anything. Moving it after the
                // first call would leave the type with the default type argument but without the
                // feature attribute.
                var featureAttribute = CreateFeatureAttribute();
                // DefaultTypeArgumentAttribute gives the workflow designer the type to close
                // GetEventInfo<> over, UiPath.Core.EventInfo, when the activity is dropped,
                // instead of asking the user for one.
                builder.AddCustomAttributes(typeof(GetEventInfo<>), new System.Attribute[] { new DefaultTypeArgumentAttribute(typeof(UiPath.Core.EventInfo)) });
                builder.AddCustomAttributes(typeof(GetEventInfo<>), new System.Attribute[] { featureAttribute });
            }
            catch (System.Exception e)
            {
                // The exception is handed to the Trace extension with Error severity and
                // swallowed, so a failure here does not stop the caller's remaining metadata
                // registration.
                e.Trace(System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Builds a FeatureAttribute whose single constructor argument is the
        /// UpdatableGenericArgumentsFeature type. Both types are resolved at run time by
        /// assembly-qualified name instead of being referenced at compile time. Type.GetType with
        /// one string returns null for a name it cannot resolve, and Activator.CreateInstance then
        /// throws ArgumentNullException, which AddDefaultTypeArgumentAttribute catches.
        /// </summary>
        internal static System.Attribute CreateFeatureAttribute()
        {            
            // FullName is the assembly's display name, with name, version, culture and public key
            // token. The two lookups below therefore name the same assembly identity that
            // WorkflowDesigner was loaded from.
            var assemblyName = typeof(WorkflowDesigner).Assembly.FullName;
            var attributeType = System.Type.GetType($"System.Activities.Presentation.FeatureAttribute, {assemblyName}");
            var updatableGenericArgumentsFeature = System.Type.GetType($"System.Activities.Presentation.UpdatableGenericArgumentsFeature, {assemblyName}");
            // The feature type is passed as the one constructor argument. The as cast yields null
            // instead of throwing when the created object is not an Attribute.
            return System.Activator.CreateInstance(attributeType, updatableGenericArgumentsFeature) as System.Attribute;
        }

        /// <summary>
        /// HideTypes receives the same builder first. Then the Profile property of the three cloud
        /// OCR activities is marked Browsable(false), which keeps it out of the designer's property
        /// grid. The member is named by string, so the text must match the activity's property name
        /// exactly.
        /// </summary>
        internal void AddBrowsableAttribute(System.Activities.Presentation.Metadata.AttributeTableBuilder builder)
        {
            this.HideTypes(builder);
            builder.AddCustomAttributes(typeof(GoogleCloudOCR), "Profile",
                new System.Attribute[] { new BrowsableAttribute(false) });
            builder.AddCustomAttributes(typeof(MicrosoftCloudOCR), "Profile",
                new System.Attribute[] { new BrowsableAttribute(false) });
            builder.AddCustomAttributes(typeof(MicrosoftAzureComputerVisionOCR), "Profile",
                new System.Attribute[] { new BrowsableAttribute(false) });

        }

        /// <summary>
        /// Marks arguments that workflow validation requires to be set. These are the API key of
        /// GoogleCloudOCR, DelayBetweenPagesMS of ExtractData, and both ApiKey and Endpoint of
        /// MicrosoftAzureComputerVisionOCR. As with the Browsable entries, each name must match a
        /// property on the given type.
        /// </summary>
        private void AddRequiredArgumentAttribute(System.Activities.Presentation.Metadata.AttributeTableBuilder builder)
        {
            builder.AddCustomAttributes(typeof(GoogleCloudOCR), "ApiKey",
                new System.Attribute[] { new System.Activities.RequiredArgumentAttribute() });

            builder.AddCustomAttributes(typeof(ExtractData), "DelayBetweenPagesMS",
                new System.Attribute[] { new System.Activities.RequiredArgumentAttribute() });

            builder.AddCustomAttributes(typeof(MicrosoftAzureComputerVisionOCR), "ApiKey",
                new System.Attribute[] { new System.Activities.RequiredArgumentAttribute() });
            builder.AddCustomAttributes(typeof(MicrosoftAzureComputerVisionOCR), "Endpoint",
                new System.Attribute[] { new System.Activities.RequiredArgumentAttribute() });
        }

        /// <summary>
        /// Gives each listed activity or factory type a CategoryAttribute whose dot-separated path
        /// places it in the designer's grouping. Most paths start with CategoryUIAutomation, then
        /// an area such as Element, Text, OCR or Image, then an action group; user events and
        /// system activities use their own roots. One CategoryAttribute instance is created per
        /// path and reused for every type in that group.
        /// </summary>
        private void AddCategoryAttribute(System.Activities.Presentation.Metadata.AttributeTableBuilder builder)
        {
            var category_ElementMouse =
                new CategoryAttribute($"{Resources.CategoryUIAutomation}.{Resources.CategoryElement}.{Resources.CategoryMouse}");

            // These calls attach the attribute at type level, with no member name. The calls in
            // AddBrowsableAttribute and AddRequiredArgumentAttribute attach it to named properties
            // instead.
            builder.AddCustomAttributes(typeof(ClickFactory), category_ElementMouse);
            builder.AddCustomAttributes(typeof(DoubleClickWithBodyFactory), category_ElementMouse);
            builder.AddCustomAttributes(typeof(HoverFactory), category_ElementMouse);

            var category_ElementKeyboard =
                new CategoryAttribute($"{Resources.CategoryUIAutomation}.{Resources.CategoryElement}.{Resources.CategoryKeyboard}");

            builder.AddCustomAttributes(typeof(TypeIntoFactory), category_ElementKeyboard);
            builder.AddCustomAttributes(typeof(TypeSecureTextFactory), category_ElementKeyboard);
            builder.AddCustomAttributes(typeof(SendHotkeyFactory), category_ElementKeyboard);

            var category_ElementControl =
                new CategoryAttribute($"{Resources.CategoryUIAutomation}.{Resources.CategoryElement}.{Resources.CategoryControl}");

            builder.AddCustomAttributes(typeof(GetValueFactory), category_ElementControl);
            builder.AddCustomAttributes(typeof(SetValueFactory), category_ElementControl);
            builder.AddCustomAttributes(typeof(CheckFactory), category_ElementControl);
            builder.AddCustomAttributes(typeof(SelectItemFactory), category_ElementControl);
            builder.AddCustomAttributes(typeof(SelectMultipleItemsFactory), category_ElementControl);
            builder.AddCustomAttributes(typeof(SetFocusFactory), category_ElementControl);
            builder.AddCustomAttributes(typeof(ActivateFactory), category_ElementControl);

            // HighlightFactory shares the Control instance with the value, check, selection and
            // focus factories above.
            builder.AddCustomAttributes(typeof(HighlightFactory), category_ElementControl);

            var category_Find =
                new CategoryAttribute($"{Resources.CategoryUIAutomation}.{Resources.CategoryElement}.{Resources.CategoryFind}");
            builder.AddCustomAttributes(typeof(WaitUiElementAppearFactory), category_Find);
            builder.AddCustomAttributes(typeof(UiElementExistsFactory), category_Find);
            builder.AddCustomAttributes(typeof(WaitUiElementVanishFactory), category_Find);
            builder.AddCustomAttributes(typeof(FindRelativeFactory), category_Find);
            // Plain activity types such as IndicateOnScreen, AnchorBase, AnchorContextAware and
            // ExportUiTree are registered directly, alongside the factories, in the same Find
            // group.
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.IndicateOnScreen), category_Find);
            builder.AddCustomAttributes(typeof(GetAncestorFactory), category_Find);
            builder.AddCustomAttributes(typeof(FindChildrenFactory), category_Find);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.AnchorBase), category_Find);

            builder.AddCustomAttributes(typeof(ElementScopeFactory), category_Find);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.AnchorContextAware), category_Find);

            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.ExportUiTree), category_Find);

            var category_Attribute =
                new CategoryAttribute($"{Resources.CategoryUIAutomation}.{Resources.CategoryElement}.{Resources.CategoryAttribute}");
            builder.AddCustomAttributes(typeof(GetAttributeFactory), category_Attribute);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.WaitAttribute), category_Attribute);
            builder.AddCustomAttributes(typeof(GetPositionFactory), category_Attribute);
            // SetClippingRegion and TakeScreenshotFactory sit with the attribute readers under the
            // Element.Attribute path.
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SetClippingRegion), category_Attribute);

            builder.AddCustomAttributes(typeof(TakeScreenshotFactory), category_Attribute);

            var category_Events =
                new CategoryAttribute($"{Resources.CategoryUIAutomation}.{Resources.CategoryElement}.{Resources.CategoryEvent}");
            // The appear and vanish event factories share one Element.Event path.
            builder.AddCustomAttributes(typeof(OnUiElementAppearFactory), category_Events);

            builder.AddCustomAttributes(typeof(OnUiElementVanishFactory), category_Events);

            // The Text area reuses the Mouse, ScreenScraping and Find segments under CategoryText.
            // The same resource string can therefore appear as the last segment of paths in
            // different areas.
            var category_TextMouse =
                new CategoryAttribute($"{Resources.CategoryUIAutomation}.{Resources.CategoryText}.{Resources.CategoryMouse}");

            builder.AddCustomAttributes(typeof(ClickTextFactory), category_TextMouse);
            builder.AddCustomAttributes(typeof(DoubleClickTextWithBodyFactory), category_TextMouse);
            builder.AddCustomAttributes(typeof(HoverTextFactory), category_TextMouse);

            var category_TextScreenScraping =
                new CategoryAttribute($"{Resources.CategoryUIAutomation}.{Resources.CategoryText}.{Resources.CategoryScreenScraping}");

            builder.AddCustomAttributes(typeof(GetVisibleTextFactory), category_TextScreenScraping);

            builder.AddCustomAttributes(typeof(GetFullTextFactory), category_TextScreenScraping);
            builder.AddCustomAttributes(typeof(FindTextFactory), category_TextScreenScraping);
            builder.AddCustomAttributes(typeof(ExtractDataFactory), category_TextScreenScraping);

            var category_TextFind =
                new CategoryAttribute($"{Resources.CategoryUIAutomation}.{Resources.CategoryText}.{Resources.CategoryFind}");

            builder.AddCustomAttributes(typeof(TextExistsFactory), category_TextFind);

            var category_OCRMouse =
                new CategoryAttribute($"{Resources.CategoryUIAutomation}.{Resources.CategoryOCR}.{Resources.CategoryMouse}");

            // The OCR area mirrors the Text area's Mouse, ScreenScraping and Find groups, using
            // the WithBody factory variants.
            builder.AddCustomAttributes(typeof(ClickOCRTextWithBodyFactory), category_OCRMouse);
            builder.AddCustomAttributes(typeof(DoubleClickOCRTextWithBodyFactory), category_OCRMouse);
            builder.AddCustomAttributes(typeof(HoverOCRTextWithBodyFactory), category_OCRMouse);

            var category_OCRScreenScraping =
                new CategoryAttribute($"{Resources.CategoryUIAutomation}.{Resources.CategoryOCR}.{Resources.CategoryScreenScraping}");

            builder.AddCustomAttributes(typeof(GetOCRTextWithBodyFactory), category_OCRScreenScraping);
            builder.AddCustomAttributes(typeof(FindOCRTextWithBodyFactory), category_OCRScreenScraping);

            var category_OCRFind =
                new CategoryAttribute($"{Resources.CategoryUIAutomation}.{Resources.CategoryOCR}.{Resources.CategoryFind}");

            builder.AddCustomAttributes(typeof(OCRTextExistsWithBodyFactory), category_OCRFind);

            // By default the OCR engine factories go under UIAutomation.OCR.Engine. For the
            // Business profile the instance is replaced before any type receives it, so all four
            // engine factories move together under AppWebCategory.OCR. The == comparison is an
            // ordinal, case-sensitive match, so any other Profile value, including null, keeps the
            // default path.
            CategoryAttribute category_OcrEngine = new CategoryAttribute($"{Resources.CategoryUIAutomation}.{Resources.CategoryOCR}.{Resources.CategoryEngine}");
            if (Profile == "Business")
            {
                category_OcrEngine = new(UIAutomationNext.Properties.UiPath_UIAutomationNext.AppWebCategory + "." + Resources.CategoryOCR);
            }

            builder.AddCustomAttributes(typeof(MicrosoftOCRFactory), category_OcrEngine);
            builder.AddCustomAttributes(typeof(GoogleOCRFactory), category_OcrEngine);
            builder.AddCustomAttributes(typeof(GoogleCloudOCRFactory), category_OcrEngine);
            builder.AddCustomAttributes(typeof(MicrosoftAzureComputerVisionOCRFactory), category_OcrEngine);

            var category_ImageMouse =
                new CategoryAttribute($"{Resources.CategoryUIAutomation}.{Resources.CategoryImage}.{Resources.CategoryMouse}");

            builder.AddCustomAttributes(typeof(ClickImageFactory), category_ImageMouse);
            builder.AddCustomAttributes(typeof(DoubleClickImageWithBodyFactory), category_ImageMouse);
            builder.AddCustomAttributes(typeof(HoverImageFactory), category_ImageMouse);

            var category_ImageFile =
                new CategoryAttribute($"{Resources.CategoryUIAutomation}.{Resources.CategoryImage}.{Resources.CategoryFile}");

            // LoadImage and SaveImage are activity types rather than factories and get their own
            // Image.File path.
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.LoadImage), category_ImageFile);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SaveImage), category_ImageFile);

            var category_ImageFind =
                new CategoryAttribute($"{Resources.CategoryUIAutomation}.{Resources.CategoryImage}.{Resources.CategoryFind}");

            builder.AddCustomAttributes(typeof(ImageFoundFactory), category_ImageFind);
            builder.AddCustomAttributes(typeof(WaitImageAppearFactory), category_ImageFind);
            builder.AddCustomAttributes(typeof(WaitImageVanishFactory), category_ImageFind);
            builder.AddCustomAttributes(typeof(FindImageMatchesFactory), category_ImageFind);

            var category_ImageEvents =
                new CategoryAttribute($"{Resources.CategoryUIAutomation}.{Resources.CategoryImage}.{Resources.CategoryEvent}");

            builder.AddCustomAttributes(typeof(OnImageAppearFactory), category_ImageEvents);

            builder.AddCustomAttributes(typeof(OnImageVanishFactory), category_ImageEvents);

            // Browser activities sit one level below CategoryUIAutomation, with no action-group
            // segment. Factories and plain activity types share it.
            var category_Browser =
               new CategoryAttribute($"{Resources.CategoryUIAutomation}.{Resources.CategoryBrowser}");
            builder.AddCustomAttributes(typeof(BrowserScopeFactory), category_Browser);
            builder.AddCustomAttributes(typeof(OpenBrowserFactory), category_Browser);
            builder.AddCustomAttributes(typeof(InjectJsScriptFactory), category_Browser);

            builder.AddCustomAttributes(typeof(InvokeActiveXFactory), category_Browser);
            builder.AddCustomAttributes(typeof(SetWebAttributeFactory), category_Browser);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.NavigateTo), category_Browser);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.CloseTab), category_Browser);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.GoBack), category_Browser);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.GoForward), category_Browser);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.GoHome), category_Browser);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.RefreshBrowser), category_Browser);

            var category_Window =
                new CategoryAttribute($"{Resources.CategoryUIAutomation}.{Resources.CategoryWindow}");
            // WindowScope, CloseWindow and ShowWindow receive the window category before the
            // Business check below. Those three therefore always keep the UIAutomation.Window
            // path, whatever the profile.
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.WindowScope), category_Window);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.CloseWindow), category_Window);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.ShowWindow), category_Window);

            // For Business, UseStudioXCategories set to false gives
            // BusinessCategory.AppWebCategory, and set to true gives AppWebCategory alone.
            // Assigning a new instance to the local does not change the attribute already given to
            // the first three window types. Only the six types registered after this block follow
            // the profile.
            if (Profile == "Business")
            {
                if (!UseStudioXCategories)
                    category_Window = new(UIAutomationNext.Properties.UiPath_UIAutomationNext.BusinessCategory + "." + UIAutomationNext.Properties.UiPath_UIAutomationNext.AppWebCategory);
                else
                    category_Window = new(UIAutomationNext.Properties.UiPath_UIAutomationNext.AppWebCategory);
            }

            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.GetActiveWindow), category_Window);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.HideWindow), category_Window);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.MaximizeWindow), category_Window);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.MinimizeWindow), category_Window);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.MoveWindow), category_Window);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.RestoreWindow), category_Window);

            // User events form a separate root, not nested under CategoryUIAutomation. The trigger
            // groups below append one more segment to it.
            var category_UserEvents =
                new CategoryAttribute($"{Resources.CategoryUserEvents}");
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.BlockUserInput), category_UserEvents);
            builder.AddCustomAttributes(typeof(UseForegroundScopeFactory), category_UserEvents);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.GetSourceElementV2), category_UserEvents);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.ReplayUserEventV2), category_UserEvents);

            var category_SystemTrigger =
                new CategoryAttribute($"{Resources.CategoryUserEvents}.{Resources.CategorySystemTrigger}");
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.HotkeyTriggerV2), category_SystemTrigger);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SystemTriggerV2), category_SystemTrigger);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.MouseTriggerV2), category_SystemTrigger);

            var category_SAPTrigger =
                new CategoryAttribute($"{Resources.CategoryUserEvents}.{Resources.CategorySAP}");
            // SapSessionTrigger is grouped under the user-events root rather than the SAP path,
            // although AddColorAttribute gives it the SAP color.
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SapSessionTrigger), category_SAPTrigger);

            var category_ImageTrigger =
                new CategoryAttribute($"{Resources.CategoryUserEvents}.{Resources.CategoryImageTrigger}");
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.ClickImageTriggerV2), category_ImageTrigger);

            var category_ElementTrigger =
                new CategoryAttribute($"{Resources.CategoryUserEvents}.{Resources.CategoryElementTrigger}");
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.ClickTriggerV2), category_ElementTrigger);
            builder.AddCustomAttributes(typeof(KeyPressTriggerV2), category_ElementTrigger);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.ElementStateChangeTrigger), category_ElementTrigger);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.ElementAttributeChangeTrigger), category_ElementTrigger);

            // Clipboard, application, dialog and environment activities share the CategorySystem
            // root, each with its own second segment.
            var category_Clipboard =
                new CategoryAttribute($"{Resources.CategorySystem}.{Resources.CategoryClipboard}");

            builder.AddCustomAttributes(typeof(GetFromClipboardFactory), category_Clipboard);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SetToClipboard), category_Clipboard);
            builder.AddCustomAttributes(typeof(CopySelectedTextFactory), category_Clipboard);

            var category_Application =
                new CategoryAttribute($"{Resources.CategorySystem}.{Resources.CategoryApplication}");

            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.OpenApplication), category_Application);
            builder.AddCustomAttributes(typeof(CloseApplicationFactory), category_Application);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.StartProcess), category_Application);

            var category_Dialog =
                new CategoryAttribute($"{Resources.CategorySystem}.{Resources.CategoryDialog}");

            builder.AddCustomAttributes(typeof(CalloutFactory), category_Dialog);
            builder.AddCustomAttributes(typeof(CalloutScopeWithBodyFactory), category_Dialog);

            var category_Environment =
                new CategoryAttribute($"{Resources.CategorySystem}.{Resources.CategoryEnvironment}");

            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.GetPassword), category_Environment);

            //SAP
            CategoryAttribute category_sap = new CategoryAttribute($"{Resources.CategoryUIAutomation}.{Resources.CategorySAP}");
            // The SAP path follows the same profile rule as the window group, with
            // AutomationSAPCategoryId as the last segment. Unlike the window group, the override
            // happens before any type is registered, so every SAP activity below gets the same
            // path.
            if (Profile == "Business")
            {
                if (!UseStudioXCategories)
                    category_sap = new(UIAutomationNext.Properties.UiPath_UIAutomationNext.BusinessCategory + "." + UIAutomationNext.Properties.UiPath_UIAutomationNext.AutomationSAPCategoryId);
                else
                    category_sap = new(UIAutomationNext.Properties.UiPath_UIAutomationNext.AppWebCategory + "." + UIAutomationNext.Properties.UiPath_UIAutomationNext.AutomationSAPCategoryId);
            }
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.SelectDatesInCalendar), category_sap);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ClickToolbarButton), category_sap);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.SelectMenuItem), category_sap);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ClickPictureOnScreen), category_sap);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ReadStatusbar), category_sap);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandTree), category_sap);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandALVTree), category_sap);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandALVHierarchicalTable), category_sap);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.Logon), category_sap);
            // Both SAP.Logon and LogonFactory receive the category. CellScope, from
            // UiPath.Core.Activities rather than the SAP namespace, is grouped here too.
            builder.AddCustomAttributes(typeof(LogonFactory), category_sap);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.Login), category_sap);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.CallTransaction), category_sap);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.CellScope), category_sap);

            // The .NET code injection factory gets its own group directly under
            // CategoryUIAutomation, named by Resources.Code.
            var category_Code =
                new CategoryAttribute($"{Resources.CategoryUIAutomation}.{Resources.Code}");
            builder.AddCustomAttributes(typeof(InjectDotNetCodeFactory), category_Code);
        }

        /// <summary>
        /// Gives the SAP activity set one shared ActivityInfoAttribute with a fixed Color. The list
        /// matches the thirteen types of the SAP category group in AddCategoryAttribute, plus
        /// SapSessionTrigger. A type added to only one of the two lists ends up with the category
        /// or the color, but not both.
        /// </summary>
        private void AddColorAttribute(System.Activities.Presentation.Metadata.AttributeTableBuilder builder)
        {
            // The same instance goes to all fourteen types below, so any property set on it here
            // applies to every one of them.
            var attribute = new UiPath.Shared.Activities.ActivityInfoAttribute()
            {
                Color = "#B4442C" //SAP
            };
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.Login), attribute);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.Logon), attribute);
            builder.AddCustomAttributes(typeof(LogonFactory), attribute);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.SelectDatesInCalendar), attribute);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ClickToolbarButton), attribute);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.SelectMenuItem), attribute);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ClickPictureOnScreen), attribute);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ReadStatusbar), attribute);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandTree), attribute);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandALVTree), attribute);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandALVHierarchicalTable), attribute);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.CallTransaction), attribute);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.CellScope), attribute);
            builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SapSessionTrigger), attribute);
        }
    }
}
