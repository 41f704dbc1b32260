/*
 * Attaches Workflow Designer metadata to UI automation activity types. This metadata hides some
 * properties from the property grid, puts properties into categories, attaches custom property
 * value editors, and maps activity types to designer classes. The three static registration
 * methods each write into the AttributeTableBuilder they are given and share no state beyond it.
 * They are declared with new, so they hide the same-named members of DesignerMetadataCore instead
 * of overriding them. AddEditorAttributes also registers SelectorEditor customizers as a side
 * effect. SetupTheme switches the syntax editor to a dark theme from the host's reported theme,
 * and GetAssemblies yields the assemblies whose types this metadata covers.
 */
using System;
using System.Activities;
using System.Activities.Core.Presentation;
using System.Activities.Presentation.Metadata;
using System.Activities.Presentation.PropertyEditing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using UiPath.Core;
using UiPath.Core.Activities;
using UiPath.Core.Activities.Design;
using UiPath.Core.Activities.Design.Designers;
using UiPath.Core.Activities.Design.Designers.ExportUiTree;
using UiPath.Core.Activities.Design.Designers.SAP;
using UiPath.Core.Activities.Design.Properties;
using UiPath.Core.Activities.Design.SAP;
using UiPath.Core.Activities.Design.Tools;
using UiPath.Core.Activities.SAP;
using UiPath.Shared.Contracts;
using UiPath.Shared.Contracts.Private;
using UiPath.Shared.Contracts.Private.Studio;
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext;
using UiPath.UIAutomation.Activities.Design.Tools;
using UiPath.UIAutomationNext.Activities.Design;
using UiPath.UIAutomationNext.Activities.Design.Helpers;
using UiPath.UIAutomationNext.Activities.Design.PropertyEditors;
using UiPath.UIAutomationNext.Activities.Design.PropertyEditors.Customizers;
using AnchorPresentationInfo = UiPath.UIAutomationNext.Activities.AnchorPresentationInfo;
using TargetAnchorable = UiPath.UIAutomationNext.Activities.TargetAnchorable;

namespace UiPath.Core.Activities.Design
{
    public partial class DesignerMetadata : DesignerMetadataCore, IRegisterMetadata
    {
        /// <summary>
        /// Registers property-level attributes one property at a time. The property is named by a
        /// string, so a renamed property on an activity still compiles and its entry simply no
        /// longer matches that property. Each registration gets a freshly built one-element array,
        /// so no array instance is shared between calls.
        /// </summary>
        public new static void AddCustomAttributes(AttributeTableBuilder builder)
        {
            // BrowsableAttribute(false) keeps a property out of the property grid without removing
            // it from the activity type.
            Attribute[] attributeArray = new Attribute[1]
            {
                new BrowsableAttribute(false)
            };
            // ContinueOnError is hidden on ImageFound here and on UiElementExists in the next
            // registration, and on no other type in this method.
            builder.AddCustomAttributes(typeof(ImageFound), "ContinueOnError", attributeArray);
            attributeArray = new Attribute[1]
            {
                new BrowsableAttribute(false)
            };
            builder.AddCustomAttributes(typeof(UiElementExists), "ContinueOnError", attributeArray);
            attributeArray = new Attribute[1]
            {
                new BrowsableAttribute(false)
            };
            // The same hiding applies to FilterRegion on each of the five OCR engine types
            // registered from here down to MicrosoftOCR. Those same five types are later given
            // genericDesigner in AddDesignerAttributes.
            builder.AddCustomAttributes(typeof(GoogleOCR), "FilterRegion", attributeArray);
            attributeArray = new Attribute[1]
            {
                new BrowsableAttribute(false)
            };
            builder.AddCustomAttributes(typeof(GoogleCloudOCR), "FilterRegion", attributeArray);
            attributeArray = new Attribute[1]
            {
                new BrowsableAttribute(false)
            };
            builder.AddCustomAttributes(typeof(MicrosoftCloudOCR), "FilterRegion", attributeArray);
            attributeArray = new Attribute[1]
            {
                new BrowsableAttribute(false)
            };
            builder.AddCustomAttributes(typeof(MicrosoftAzureComputerVisionOCR), "FilterRegion", attributeArray);
            attributeArray = new Attribute[1]
            {
                new BrowsableAttribute(false)
            };
            builder.AddCustomAttributes(typeof(MicrosoftOCR), "FilterRegion", attributeArray);
            attributeArray = new Attribute[1]
            {
                new BrowsableAttribute(false)
            };
            // The target is the open generic type definition, so the attribute is attached to
            // Result for ObsoleteAsyncNativeActivity<> as a definition, not to any one closed type
            // such as ObsoleteAsyncNativeActivity<int>.
            builder.AddCustomAttributes(typeof(ObsoleteAsyncNativeActivity<>), "Result", attributeArray);
            attributeArray = new Attribute[1]
            {
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)
            };
            // A second call for the same type and property adds to the first rather than replacing
            // it. Result ends up both hidden from the grid and marked Hidden for designer
            // serialization, so it is not written out as a property.
            builder.AddCustomAttributes(typeof(ObsoleteAsyncNativeActivity<>), "Result", attributeArray);
            attributeArray = new Attribute[1]
            {
                new BrowsableAttribute(false)
            };
            // Same two-step treatment of Result as above, applied to
            // ObsoleteTaskAsyncCodeActivityWithResult<>: one call hides it from the grid, the next
            // hides it from serialization.
            builder.AddCustomAttributes(typeof(ObsoleteTaskAsyncCodeActivityWithResult<>), "Result", attributeArray);
            attributeArray = new Attribute[1]
            {
                new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)
            };
            builder.AddCustomAttributes(typeof(ObsoleteTaskAsyncCodeActivityWithResult<>), "Result", attributeArray);
            // The category name comes from the design resources rather than a literal, so the grid
            // group heading follows whatever those resources hold.
            attributeArray = new Attribute[1]
            {
                new CategoryAttribute(UiPath_Core_Activities_Design.OutputCategoryName)
            };
            // Result on ElementActivityWithResult<> and on OCREngineActivity is grouped under the
            // output category. On the two obsolete generic activities above, Result is hidden
            // instead.
            builder.AddCustomAttributes(typeof(ElementActivityWithResult<>), "Result", attributeArray);
            attributeArray = new Attribute[1]
            {
                new CategoryAttribute(UiPath_Core_Activities_Design.OutputCategoryName)
            };
            builder.AddCustomAttributes(typeof(OCREngineActivity), "Result", attributeArray);
            attributeArray = new Attribute[1]
            {
                new CategoryAttribute(UiPath_Core_Activities_Design.CommonCategoryName)
            };
            // The DisplayName entry is registered on the base System.Activities.Activity type
            // rather than on each concrete activity.
            builder.AddCustomAttributes(typeof(System.Activities.Activity), "DisplayName", attributeArray);
        }

        /// <summary>
        /// Attaches property value editors. The second argument of each EditorAttribute is the
        /// editor base class, which decides how the editor appears in the grid.
        /// ExtendedPropertyValueEditor adds an extended pane, DialogPropertyValueEditor opens a
        /// dialog, and PropertyValueEditor gives an inline editor only. One EditorAttribute
        /// instance is reused across several properties, but each registration wraps it in a new
        /// array.
        /// </summary>
        public new static void AddEditorAttributes(AttributeTableBuilder builder)
        {
            // regionEditor serves ClippingRegion on Target and on four click trigger types, plus
            // Size on SetClippingRegion: six properties in total.
            EditorAttribute regionEditor = new EditorAttribute(typeof(RegionEditor), typeof(ExtendedPropertyValueEditor));
            Attribute[] attributeArray = new Attribute[1]
            {
                regionEditor
            };

            builder.AddCustomAttributes(typeof(Target), "ClippingRegion", attributeArray);
            attributeArray = new Attribute[1]
            {
                regionEditor
            };

            builder.AddCustomAttributes(typeof(ClickTriggerV2), "ClippingRegion", attributeArray);
            attributeArray = new Attribute[1]
            {
                regionEditor
            };

            builder.AddCustomAttributes(typeof(ClickTrigger), "ClippingRegion", attributeArray);
            attributeArray = new Attribute[1]
            {
                regionEditor
            };

            builder.AddCustomAttributes(typeof(ClickImageTrigger), "ClippingRegion", attributeArray);
            attributeArray = new Attribute[1]
            {
                regionEditor
            };

            builder.AddCustomAttributes(typeof(ClickImageTriggerV2), "ClippingRegion", attributeArray);
            attributeArray = new Attribute[1]
            {
                regionEditor
            };

            builder.AddCustomAttributes(typeof(SetClippingRegion), "Size", attributeArray);
            // rectangleEditor is used only on AnchorContextAware, for its DesignAnchor and
            // DesignTarget properties.
            EditorAttribute rectangleEditor = new EditorAttribute(typeof(RectangleEditor), typeof(ExtendedPropertyValueEditor));
            attributeArray = new Attribute[1]
            {
                rectangleEditor
            };

            builder.AddCustomAttributes(typeof(AnchorContextAware), "DesignAnchor", attributeArray);
            attributeArray = new Attribute[1]
            {
                rectangleEditor
            };

            builder.AddCustomAttributes(typeof(AnchorContextAware), "DesignTarget", attributeArray);
            // selectorEditor opens in a dialog. It covers Selector on eight types, plus
            // ScopeSelectorArgument and FullSelectorArgument on TargetAnchorable and
            // FullSelectorArgument on AnchorPresentationInfo.
            EditorAttribute selectorEditor = new EditorAttribute(typeof(SelectorEditor), typeof(DialogPropertyValueEditor));
            attributeArray = new Attribute[1]
            {
                selectorEditor
            };

            builder.AddCustomAttributes(typeof(CloseWindow), "Selector", attributeArray);
            attributeArray = new Attribute[1]
            {
                selectorEditor
            };

            builder.AddCustomAttributes(typeof(Target), "Selector", attributeArray);
            attributeArray = new Attribute[1]
            {
                selectorEditor
            };

            builder.AddCustomAttributes(typeof(OpenApplication), "Selector", attributeArray);
            attributeArray = new Attribute[1]
            {
                selectorEditor
            };

            // WindowScope, BrowserScope and OpenApplication get selectorEditor on Selector here.
            // AddDesignerAttributes also gives all three the WindowContainerDesigner.
            builder.AddCustomAttributes(typeof(WindowScope), "Selector", attributeArray);
            attributeArray = new Attribute[1]
            {
                selectorEditor
            };

            builder.AddCustomAttributes(typeof(BrowserScope), "Selector", attributeArray);
            attributeArray = new Attribute[1]
            {
                selectorEditor
            };

            builder.AddCustomAttributes(typeof(SelectorTriggerActivity), "Selector", attributeArray);
            attributeArray = new Attribute[1]
            {
                selectorEditor
            };

            builder.AddCustomAttributes(typeof(SelectorTriggerActivityV2), "Selector", attributeArray);
            attributeArray = new Attribute[1]
            {
                selectorEditor
            };
            // TargetApp is written with its namespace so that the UiPath.UIAutomationNext type is
            // the one registered.
            builder.AddCustomAttributes(typeof(UiPath.UIAutomationNext.TargetApp), "Selector", attributeArray);
            attributeArray = new Attribute[1]
            {
                selectorEditor
            };
            // TargetAnchorable and AnchorPresentationInfo resolve through the using aliases at the
            // top of the file to the UiPath.UIAutomationNext.Activities types.
            builder.AddCustomAttributes(typeof(TargetAnchorable), "ScopeSelectorArgument", attributeArray);
            attributeArray = new Attribute[1]
            {
                selectorEditor
            };
            builder.AddCustomAttributes(typeof(TargetAnchorable), "FullSelectorArgument", attributeArray);
            attributeArray = new Attribute[1]
            {
                selectorEditor
            };
            builder.AddCustomAttributes(typeof(AnchorPresentationInfo), "FullSelectorArgument", attributeArray);
            // Each of the last three selector-edited types is paired with its own customizer type:
            // TargetApp with the TargetApp customizer, TargetAnchorable with the target
            // customizer, and AnchorPresentationInfo with the anchor customizer. These
            // registrations live on SelectorEditor itself rather than in the builder, so they take
            // effect when this method runs, not when the attribute table is applied.
            SelectorEditor.RegisterCustomizer(typeof(UiPath.UIAutomationNext.TargetApp), typeof(SelectorEditorTargetAppCustomizer));
            SelectorEditor.RegisterCustomizer(typeof(TargetAnchorable), typeof(SelectorEditorTargetCustomizer));
            SelectorEditor.RegisterCustomizer(typeof(AnchorPresentationInfo), typeof(SelectorEditorAnchorCustomizer));
            // argumentDictionaryEditor is created here but first used after the XmlEditor
            // registration. It is shared by the Arguments property of InvokeActiveX and of
            // InjectDotNetCode.
            EditorAttribute argumentDictionaryEditor = new EditorAttribute(typeof(ArgumentDictionaryEditor), typeof(DialogPropertyValueEditor));
            // XmlEditor is used only for ExtractMetadata on ExtractData and opens as a dialog.
            attributeArray = new Attribute[1]
            {
                new EditorAttribute(typeof(XmlEditor), typeof(DialogPropertyValueEditor))
            };
            builder.AddCustomAttributes(typeof(ExtractData), "ExtractMetadata", attributeArray);
            attributeArray = new Attribute[1]
            {
                argumentDictionaryEditor
            };
            builder.AddCustomAttributes(typeof(InvokeActiveX), "Arguments", attributeArray);
            attributeArray = new Attribute[1]
            {
                argumentDictionaryEditor
            };
            builder.AddCustomAttributes(typeof(InjectDotNetCode), "Arguments", attributeArray);
            // PasswordEditor derives from the plain PropertyValueEditor base, so Password on
            // GetPassword is edited inline only, with no dialog or extended pane. In
            // AddDesignerAttributes, GetPassword also gets the empty activity designer.
            attributeArray = new Attribute[1]
            {
                new EditorAttribute(typeof(PasswordEditor), typeof(PropertyValueEditor))
            };

            builder.AddCustomAttributes(typeof(GetPassword), "Password", attributeArray);
        }

        /// <summary>
        /// Maps activity types to designer classes through DesignerAttribute. Groups of types that
        /// share a designer reuse one attribute instance; the rest get a new instance per call.
        /// Which instance is reused does not change the designer type a given activity receives.
        /// </summary>
        public new static void AddDesignerAttributes(AttributeTableBuilder builder)
        {
            // baseTargetDesigner covers the target-based activities from Check to TypeSecureText.
            // Further down it also covers SelectMultipleItems and CloseApplication. ExtractData is
            // given BaseTargetDesigner through a separate new instance.
            DesignerAttribute baseTargetDesigner = new DesignerAttribute(typeof(BaseTargetDesigner));

                builder.AddCustomAttributes(typeof(Check), baseTargetDesigner);
                builder.AddCustomAttributes(typeof(Click), baseTargetDesigner);
                builder.AddCustomAttributes(typeof(Hover), baseTargetDesigner);
                // UiElementExists gets the shared target designer, and its ContinueOnError was
                // hidden in AddCustomAttributes.
                builder.AddCustomAttributes(typeof(UiElementExists), baseTargetDesigner);
                // GetValue uses baseTargetDesigner, while GetAttribute further down uses
                // GetValueDesigner.
                builder.AddCustomAttributes(typeof(GetValue), baseTargetDesigner);
                builder.AddCustomAttributes(typeof(Activate), baseTargetDesigner);
                builder.AddCustomAttributes(typeof(GetPosition), baseTargetDesigner);
                builder.AddCustomAttributes(typeof(Highlight), baseTargetDesigner);
                builder.AddCustomAttributes(typeof(SetFocus), baseTargetDesigner);
                builder.AddCustomAttributes(typeof(WaitUiElementAppear), baseTargetDesigner);
                builder.AddCustomAttributes(typeof(WaitUiElementVanish), baseTargetDesigner);
                builder.AddCustomAttributes(typeof(GetAncestor), baseTargetDesigner);
                builder.AddCustomAttributes(typeof(TakeScreenshot), baseTargetDesigner);
                builder.AddCustomAttributes(typeof(FindChildren), baseTargetDesigner);
                builder.AddCustomAttributes(typeof(GetFullText), baseTargetDesigner);
                builder.AddCustomAttributes(typeof(GetVisibleText), baseTargetDesigner);
                builder.AddCustomAttributes(typeof(FindRelative), baseTargetDesigner);
                builder.AddCustomAttributes(typeof(Callout), baseTargetDesigner);
                builder.AddCustomAttributes(typeof(TypeSecureText), baseTargetDesigner);
                // CalloutScope has its own designer type, distinct from the base target designer
                // that Callout gets just above.
                builder.AddCustomAttributes(typeof(CalloutScope), new DesignerAttribute(typeof(CalloutScopeDesigner)));
                // The EmptyActivity type is used as the designer for the four replay and
                // source-element activities (V1 and V2) and later for GetPassword.
                DesignerAttribute emptyActivityDesigner = new DesignerAttribute(typeof(EmptyActivity));
                builder.AddCustomAttributes(typeof(ReplayUserEventV2), emptyActivityDesigner);
                builder.AddCustomAttributes(typeof(GetSourceElementV2), emptyActivityDesigner);
                builder.AddCustomAttributes(typeof(ReplayUserEvent), emptyActivityDesigner);
                builder.AddCustomAttributes(typeof(GetSourceElement), emptyActivityDesigner);
                // genericDesigner covers browser, clipboard, screen indication and clipping region
                // activities and the five OCR engines. It is attached to the BaseWindow base type
                // rather than to each window activity.
                DesignerAttribute genericDesigner = new DesignerAttribute(typeof(GenericDesigner));

                builder.AddCustomAttributes(typeof(BrowserActivity), genericDesigner);
                builder.AddCustomAttributes(typeof(GetFromClipboard), genericDesigner);
                builder.AddCustomAttributes(typeof(IndicateOnScreen), genericDesigner);
                builder.AddCustomAttributes(typeof(CopySelectedText), genericDesigner);
                builder.AddCustomAttributes(typeof(SetClippingRegion), genericDesigner);
                builder.AddCustomAttributes(typeof(BaseWindow), genericDesigner);
                builder.AddCustomAttributes(typeof(MicrosoftOCR), genericDesigner);
                builder.AddCustomAttributes(typeof(GoogleOCR), genericDesigner);
                builder.AddCustomAttributes(typeof(GoogleCloudOCR), genericDesigner);
                builder.AddCustomAttributes(typeof(MicrosoftCloudOCR), genericDesigner);
                builder.AddCustomAttributes(typeof(MicrosoftAzureComputerVisionOCR), genericDesigner);
                // baseImageDesigner is shared by the image hover, found, match and wait
                // activities.
                DesignerAttribute baseImageDesigner = new DesignerAttribute(typeof(BaseImageDesigner));

                builder.AddCustomAttributes(typeof(HoverImage), baseImageDesigner);
                builder.AddCustomAttributes(typeof(ImageFound), baseImageDesigner);
                builder.AddCustomAttributes(typeof(FindImageMatches), baseImageDesigner);
                builder.AddCustomAttributes(typeof(WaitImageAppear), baseImageDesigner);
                builder.AddCustomAttributes(typeof(WaitImageVanish), baseImageDesigner);
                // mouseButtonImageDesigner is shared by ClickImage and ClickImageTrigger.
                // ClickImageTriggerV2, registered between them, gets its own
                // ClickImageTriggerV2Designer.
                DesignerAttribute mouseButtonImageDesigner = new DesignerAttribute(typeof(MouseButtonImageDesigner));

                builder.AddCustomAttributes(typeof(ClickImage), mouseButtonImageDesigner);
                builder.AddCustomAttributes(typeof(ClickImageTriggerV2), new DesignerAttribute(typeof(ClickImageTriggerV2Designer)));
                builder.AddCustomAttributes(typeof(ClickImageTrigger), mouseButtonImageDesigner);
                // OnImageAppear and OnImageVanish use the same designer type, each through its own
                // attribute instance.
                builder.AddCustomAttributes(typeof(OnImageAppear), new DesignerAttribute(typeof(OnImageDesigner)));
                builder.AddCustomAttributes(typeof(OnImageVanish), new DesignerAttribute(typeof(OnImageDesigner)));
                builder.AddCustomAttributes(typeof(SaveImage), new DesignerAttribute(typeof(SaveImageDesigner)));
                builder.AddCustomAttributes(typeof(LoadImage), new DesignerAttribute(typeof(LoadImageDesigner)));
                builder.AddCustomAttributes(typeof(SelectItem), new DesignerAttribute(typeof(SelectDesigner)));

                builder.AddCustomAttributes(typeof(SelectMultipleItems), baseTargetDesigner);
                // ExtractData gets BaseTargetDesigner through a new attribute instance instead of
                // reusing baseTargetDesigner. The result is the same designer type.
                builder.AddCustomAttributes(typeof(ExtractData), new DesignerAttribute(typeof(BaseTargetDesigner)));
                // The first-version triggers here use the V1 designers. The V2 triggers
                // (ClickTriggerV2, KeyPressTriggerV2, HotkeyTriggerV2, MouseTriggerV2,
                // SystemTriggerV2) are mapped to separate V2 designers, so a change to one
                // version's designer does not reach the other.
                builder.AddCustomAttributes(typeof(ClickTrigger), new DesignerAttribute(typeof(ClickTriggerDesigner)));
                builder.AddCustomAttributes(typeof(KeyPressTrigger), new DesignerAttribute(typeof(KeypressTriggerDesigner)));
                builder.AddCustomAttributes(typeof(HotkeyTrigger), new DesignerAttribute(typeof(KeyTriggerDesigner)));
                builder.AddCustomAttributes(typeof(MouseTrigger), new DesignerAttribute(typeof(MouseTriggerDesigner)));
                builder.AddCustomAttributes(typeof(MonitorEvents), new DesignerAttribute(typeof(MonitorEventsDesigner)));
                builder.AddCustomAttributes(typeof(ClickTriggerV2), new DesignerAttribute(typeof(ClickTriggerV2Designer)));
                builder.AddCustomAttributes(typeof(KeyPressTriggerV2), new DesignerAttribute(typeof(KeypressTriggerV2Designer)));
                builder.AddCustomAttributes(typeof(ElementStateChangeTrigger), new DesignerAttribute(typeof(ElementStateChangeTriggerDesigner)));
                builder.AddCustomAttributes(typeof(ElementAttributeChangeTrigger), new DesignerAttribute(typeof(ElementAttributeChangeTriggerDesigner)));
                builder.AddCustomAttributes(typeof(ExportUiTree), new DesignerAttribute(typeof(ExportUiTreeDesigner)));
                // ElementScope uses the container element designer, unlike WindowScope on the next
                // line, which uses the window container designer.
                builder.AddCustomAttributes(typeof(ElementScope), new DesignerAttribute(typeof(ContainerElementDesigner)));
                builder.AddCustomAttributes(typeof(WindowScope), new DesignerAttribute(typeof(WindowContainerDesigner)));
                builder.AddCustomAttributes(typeof(CellScope), new DesignerAttribute(typeof(CellScopeDesigner)));
                builder.AddCustomAttributes(typeof(GetActiveWindow), new DesignerAttribute(typeof(GetActiveWindowDesigner)));
                // AnchorBase and AnchorContextAware use different designers. AnchorContextAware is
                // the type whose DesignAnchor and DesignTarget use rectangleEditor.
                builder.AddCustomAttributes(typeof(AnchorBase), new DesignerAttribute(typeof(AnchoreBaseDesigner)));
                builder.AddCustomAttributes(typeof(AnchorContextAware), new DesignerAttribute(typeof(Anchor2Designer)));
                // Four OCR text activities (find, click, hover and exists) share
                // FindOCRTextDesigner, each through a new attribute instance. GetOCRText further
                // down has its own designer.
                builder.AddCustomAttributes(typeof(FindOCRText), new DesignerAttribute(typeof(FindOCRTextDesigner)));
                builder.AddCustomAttributes(typeof(ClickOCRText), new DesignerAttribute(typeof(FindOCRTextDesigner)));
                builder.AddCustomAttributes(typeof(HoverOCRText), new DesignerAttribute(typeof(FindOCRTextDesigner)));
                builder.AddCustomAttributes(typeof(OCRTextExists), new DesignerAttribute(typeof(FindOCRTextDesigner)));
                builder.AddCustomAttributes(typeof(GetAttribute), new DesignerAttribute(typeof(GetValueDesigner)));
                builder.AddCustomAttributes(typeof(WaitAttribute), new DesignerAttribute(typeof(WaitAttributeDesigner)));
                // OnUiElementAppear and OnUiElementVanish share OnElementDesigner in the same way
                // the image appear and vanish activities share OnImageDesigner.
                builder.AddCustomAttributes(typeof(OnUiElementAppear), new DesignerAttribute(typeof(OnElementDesigner)));
                builder.AddCustomAttributes(typeof(OnUiElementVanish), new DesignerAttribute(typeof(OnElementDesigner)));
                builder.AddCustomAttributes(typeof(SendHotkey), new DesignerAttribute(typeof(SendHotkeyDesigner)));
                builder.AddCustomAttributes(typeof(TypeInto), new DesignerAttribute(typeof(WriteTextDesigner)));
                builder.AddCustomAttributes(typeof(SetValue), new DesignerAttribute(typeof(SetValueOfDesigner)));
                // ClickText, HoverText, FindText and TextExists all use FindStringDesigner.
                builder.AddCustomAttributes(typeof(ClickText), new DesignerAttribute(typeof(FindStringDesigner)));
                builder.AddCustomAttributes(typeof(HoverText), new DesignerAttribute(typeof(FindStringDesigner)));
                builder.AddCustomAttributes(typeof(FindText), new DesignerAttribute(typeof(FindStringDesigner)));
                builder.AddCustomAttributes(typeof(TextExists), new DesignerAttribute(typeof(FindStringDesigner)));
                builder.AddCustomAttributes(typeof(GetOCRText), new DesignerAttribute(typeof(GetOCRTextDesigner)));
                // The browser activities get distinct designers: NavigateTo gets NavigateDesigner,
                // OpenBrowser gets OpenPageDesigner, and BrowserScope gets the window container
                // designer shared with WindowScope and OpenApplication.
                builder.AddCustomAttributes(typeof(NavigateTo), new DesignerAttribute(typeof(NavigateDesigner)));
                builder.AddCustomAttributes(typeof(OpenBrowser), new DesignerAttribute(typeof(OpenPageDesigner)));
                builder.AddCustomAttributes(typeof(BrowserScope), new DesignerAttribute(typeof(WindowContainerDesigner)));
                builder.AddCustomAttributes(typeof(SetWebAttribute), new DesignerAttribute(typeof(SetHTMLAttributeDesigner)));
                builder.AddCustomAttributes(typeof(OpenApplication), new DesignerAttribute(typeof(WindowContainerDesigner)));
                // StartProcess is mapped to StartApplicationDesigner, while OpenApplication on the
                // line above uses the window container designer.
                builder.AddCustomAttributes(typeof(StartProcess), new DesignerAttribute(typeof(StartApplicationDesigner)));

                // CloseApplication reuses the shared target designer; CloseWindow on the next line
                // gets its own designer.
                builder.AddCustomAttributes(typeof(CloseApplication), baseTargetDesigner);
                builder.AddCustomAttributes(typeof(CloseWindow), new DesignerAttribute(typeof(CloseWindowDesigner)));
                builder.AddCustomAttributes(typeof(SetToClipboard), new DesignerAttribute(typeof(SetTextToClipboardDesigner)));
                builder.AddCustomAttributes(typeof(InjectJsScript), new DesignerAttribute(typeof(InjectJSScriptDesigner)));
                builder.AddCustomAttributes(typeof(InvokeActiveX), new DesignerAttribute(typeof(InvokeActiveXDesigner)));
                builder.AddCustomAttributes(typeof(InjectDotNetCode), new DesignerAttribute(typeof(InjectDotNetCodeDesigner)));
                builder.AddCustomAttributes(typeof(UseForegroundScope), new DesignerAttribute(typeof(UseForegroundScopeDesigner)));
                // BlockUserInput and UseForegroundScope each have a dedicated designer type.
                builder.AddCustomAttributes(typeof(BlockUserInput), new DesignerAttribute(typeof(BlockUserInputDesigner)));
                builder.AddCustomAttributes(typeof(HotkeyTriggerV2), new DesignerAttribute(typeof(KeyTriggerV2Designer)));
                builder.AddCustomAttributes(typeof(MouseTriggerV2), new DesignerAttribute(typeof(MouseTriggerV2Designer)));
                // SapSessionTrigger and SystemTriggerV2 each get their own designer type.
                builder.AddCustomAttributes(typeof(SapSessionTrigger), new DesignerAttribute(typeof(SapSessionTriggerDesigner)));
                builder.AddCustomAttributes(typeof(SystemTriggerV2), new DesignerAttribute(typeof(SystemTriggerV2Designer)));

                builder.AddCustomAttributes(typeof(GetPassword), emptyActivityDesigner);
                // From here to the end, each activity is paired one-to-one with a designer type
                // named after it. Nothing in this block shares an attribute instance.
                builder.AddCustomAttributes(typeof(ClickPictureOnScreen), new DesignerAttribute(typeof(ClickPictureOnScreenDesigner)));
                builder.AddCustomAttributes(typeof(SelectDatesInCalendar), new DesignerAttribute(typeof(SelectDatesInCalendarDesigner)));
                builder.AddCustomAttributes(typeof(ClickToolbarButton), new DesignerAttribute(typeof(ClickToolbarButtonDesigner)));
                builder.AddCustomAttributes(typeof(SelectMenuItem), new DesignerAttribute(typeof(SelectMenuItemDesigner)));
                builder.AddCustomAttributes(typeof(ReadStatusbar), new DesignerAttribute(typeof(ReadStatusbarDesigner)));
                builder.AddCustomAttributes(typeof(ExpandTree), new DesignerAttribute(typeof(ExpandTreeDesigner)));
                builder.AddCustomAttributes(typeof(Logon), new DesignerAttribute(typeof(LogonDesigner)));
                builder.AddCustomAttributes(typeof(Login), new DesignerAttribute(typeof(LoginDesigner)));
                builder.AddCustomAttributes(typeof(CallTransaction), new DesignerAttribute(typeof(CallTransactionDesigner)));
                builder.AddCustomAttributes(typeof(ExpandALVTree), new DesignerAttribute(typeof(ExpandALVTreeDesigner)));
                builder.AddCustomAttributes(typeof(ExpandALVHierarchicalTable), new DesignerAttribute(typeof(ExpandALVHierarchicalTableDesigner)));
        }

        /// <summary>
        /// Asks the host for its current theme through LegacyDesignerContract and loads the dark
        /// syntax editor theme only on a match.
        /// </summary>
        private void SetupTheme()
        {
            // The == comparison is ordinal and case-sensitive, so only the exact string "Dark"
            // switches the theme. Any other value, including null, leaves the syntax editor on its
            // default theme.
            if (new LegacyDesignerContract().TryInvoke(c => c.UnSafe().Info.CurrentTheme) == "Dark")
            {
                SyntaxEditorHelper.LoadDarkTheme();
            }
        }

        /// <summary>
        /// An iterator: the assemblies are produced lazily, in order, as the caller enumerates.
        /// First comes the assembly that holds CloseWindow, then the one that holds this
        /// DesignerMetadata class.
        /// </summary>
        protected override IEnumerable<Assembly> GetAssemblies()
        {
            yield return typeof(CloseWindow).Assembly;
            yield return typeof(DesignerMetadata).Assembly;
        }
    }
}
