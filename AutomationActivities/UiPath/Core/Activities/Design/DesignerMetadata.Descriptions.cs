/*
 * Attaches localized DescriptionAttribute text to the designer metadata of UI automation, text,
 * OCR, image, browser, window, trigger, system and SAP activity types, plus a few shared helper
 * types. A single static method feeds an AttributeTableBuilder in two passes. The first pass puts
 * one type-level description on each activity or factory type. The second pass puts per-property
 * descriptions on activity classes, keyed by member name. Every text comes from a static resource
 * property read while the method runs, and each attribute keeps that string. The method only fills
 * the builder; the entries reach the designer once the caller builds the table and registers it.
 */
using System.Activities.Presentation.Metadata;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Input;
using UiPath.Core.Activities.Design.Designers;
using UiPath.Core.Activities.Design.Properties;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities.Design;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

// ReSharper disable once CheckNamespace

namespace UiPath.Core.Activities.Design
{
    public partial class DesignerMetadata : DesignerMetadataCore, IRegisterMetadata
    {
        /// <summary>
        /// Fills the given builder and returns nothing. It keeps no state of its own, so calling it
        /// twice on one builder submits every entry again, and the result then depends on how
        /// AttributeTableBuilder handles repeated attributes. A null builder throws
        /// NullReferenceException at the first AddCustomAttributes call, before any entry is
        /// recorded. The resource properties are read while this runs, and each
        /// DescriptionAttribute keeps the string it was given. A later change to those resources,
        /// or to the culture they use, therefore does not reach attributes already created. Order
        /// between calls does not matter for which text lands on which member, because every call
        /// names its own type and member.
        /// </summary>
        public static void AddDescriptionAttributes(AttributeTableBuilder builder)
        {
            // The two-argument overload attaches the attribute to the type itself rather than to a
            // member, so anything reading type-level DescriptionAttribute through the metadata
            // store sees this text. In this block the target is often a factory type, not the
            // activity class whose members get descriptions further down. When adding a new
            // activity, follow the neighbours to decide which of the two types receives the
            // type-level text.
            builder.AddCustomAttributes(typeof(DoubleClickWithBodyFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.DoubleClickWithBodyFactoryDescription));
            // ClickFactory receives the type-level text, while the member descriptions for
            // clicking are registered later against Click. In this method Click gets no type-level
            // entry and ClickFactory gets no member entry. Renaming either type therefore affects
            // only its own half of the registrations.
            builder.AddCustomAttributes(typeof(ClickFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickDescription));
            builder.AddCustomAttributes(typeof(HoverFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverDescription));
            // The key TypeSecureTextDescription drops the Factory suffix from the target type
            // name, whereas the DoubleClick entries keep it
            // (DoubleClickWithBodyFactoryDescription). Key names cannot be derived mechanically
            // from type names, so look each one up exactly as written.
            builder.AddCustomAttributes(typeof(TypeSecureTextFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeSecureTextDescription));
            builder.AddCustomAttributes(typeof(SendHotkeyFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SendHotkeyDescription));
            // TypeIntoFactory carries the summary, and the eleven TypeInto member descriptions
            // registered below go on TypeInto itself. Together with TypeSecureText and SendHotkey,
            // it forms a trio whose members largely overlap.
            builder.AddCustomAttributes(typeof(TypeIntoFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeIntoDescription));
            builder.AddCustomAttributes(typeof(CheckFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CheckDescription));
            // SelectItemFactory and SelectMultipleItemsFactory get separate type-level keys. The
            // SelectItem member keys registered later are also borrowed by most SAP activities, so
            // this family's resource strings reach well beyond the two types named here.
            builder.AddCustomAttributes(typeof(SelectItemFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemDescription));
            builder.AddCustomAttributes(typeof(SelectMultipleItemsFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectMultipleItemsDescription));
            // GetValueFactory and SetValueFactory each carry one summary. Their activity classes
            // get two and five member descriptions respectively further down, so the reading side
            // is described more thinly than the writing side.
            builder.AddCustomAttributes(typeof(GetValueFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetValueDescription));
            builder.AddCustomAttributes(typeof(SetValueFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetValueDescription));
            // ActivateFactory, HighlightFactory and SetFocusFactory follow the same
            // factory-then-activity split. Their member descriptions go on Activate, Highlight and
            // SetFocus, which never receive a type-level entry in this method.
            builder.AddCustomAttributes(typeof(ActivateFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ActivateDescription));
            builder.AddCustomAttributes(typeof(HighlightFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HighlightDescription));
            builder.AddCustomAttributes(typeof(SetFocusFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetFocusDescription));
            // AnchorBase is registered by its own class with no factory in between. The same class
            // later also receives member descriptions for AnchorPosition and ContinueOnError, so
            // both kinds of entry are submitted for one type.
            builder.AddCustomAttributes(typeof(AnchorBase), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.AnchorBaseDescription));
            // The key for AnchorContextAware is Anchor2Description, not a name built from the
            // type, so searching the resources by type name will not find the text shown for it.
            // Its ContinueOnError member later borrows the Click key
            // ClickContinueOnErrorDescription instead of a key of its own, so editing that Click
            // text changes this member too.
            builder.AddCustomAttributes(typeof(AnchorContextAware), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.Anchor2Description));
            // FindRelativeFactory carries the type-level text, while the RelativeElement and
            // ContinueOnError descriptions are registered on FindRelative itself further down.
            builder.AddCustomAttributes(typeof(FindRelativeFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.FindRelativeDescription));
            // IndicateOnScreen, SetClippingRegion, WaitAttribute, LoadImage and SaveImage are each
            // registered by their own class in this block, unlike their factory-based neighbours.
            // In this method each of them receives both a type-level description and member
            // descriptions on that same type.
            builder.AddCustomAttributes(typeof(IndicateOnScreen), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.IndicateOnScreenDescription));
            // Of the UiElementExists members, only Exists gets a description later in this method.
            // Any other property the class exposes gets no text from here.
            builder.AddCustomAttributes(typeof(UiElementExistsFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.UiElementExistsDescription));
            builder.AddCustomAttributes(typeof(WaitUiElementAppearFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WaitUiElementAppearDescription));
            builder.AddCustomAttributes(typeof(WaitUiElementVanishFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WaitUiElementVanishDescription));
            // FindChildrenFactory and GetAncestorFactory take the summaries. FindChildren later
            // gets Filter, Scope, Children and ContinueOnError, and GetAncestor gets UpLevels,
            // Ancestor and ContinueOnError.
            builder.AddCustomAttributes(typeof(FindChildrenFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.FindChildrenDescription));
            builder.AddCustomAttributes(typeof(GetAncestorFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetAncestorDescription));
            // ElementScopeFactory and GetAttributeFactory take the summaries here. Their
            // UiElement, Result and Attribute member texts are attached to ElementScope and
            // GetAttribute later.
            builder.AddCustomAttributes(typeof(ElementScopeFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ElementScopeDescription));
            builder.AddCustomAttributes(typeof(GetAttributeFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetAttributeDescription));
            builder.AddCustomAttributes(typeof(SetClippingRegion), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetClippingRegionDescription));
            // GetPositionFactory and TakeScreenshotFactory hold the summaries. GetPosition gets a
            // Rectangle description, and TakeScreenshot gets Screenshot and WaitBefore; WaitBefore
            // is a distinct member name from the DelayBefore used elsewhere.
            builder.AddCustomAttributes(typeof(GetPositionFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetPositionDescription));
            builder.AddCustomAttributes(typeof(TakeScreenshotFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TakeScreenshotDescription));
            // WaitAttribute appears here only as the target of typeof; what gets attached to it is
            // a DescriptionAttribute. Its members Attribute, AttributeValue, TimeoutMS, Element
            // and ContinueOnError are described later.
            builder.AddCustomAttributes(typeof(WaitAttribute), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WaitAttributeDescription));
            // OnUiElementAppearFactory and OnUiElementVanishFactory take the summaries. The member
            // sets of OnUiElementAppear and OnUiElementVanish later include RepeatForever, which
            // their Wait counterparts do not get.
            builder.AddCustomAttributes(typeof(OnUiElementAppearFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OnUiElementAppearDescription));
            builder.AddCustomAttributes(typeof(OnUiElementVanishFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OnUiElementVanishDescription));
            // The text family starts here. DoubleClickTextWithBodyFactory keeps the Factory suffix
            // in its key, while ClickTextFactory, HoverTextFactory and the rest of this group use
            // keys without it.
            builder.AddCustomAttributes(typeof(DoubleClickTextWithBodyFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.DoubleClickTextWithBodyFactoryDescription));
            builder.AddCustomAttributes(typeof(ClickTextFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTextDescription));
            builder.AddCustomAttributes(typeof(HoverTextFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverTextDescription));
            builder.AddCustomAttributes(typeof(FindTextFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.FindTextDescription));
            // GetFullTextFactory and GetVisibleTextFactory get separate summaries. Both activity
            // classes later expose a Text member described with their own keys, so the two never
            // share that text.
            builder.AddCustomAttributes(typeof(GetFullTextFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetFullTextDescription));
            builder.AddCustomAttributes(typeof(GetVisibleTextFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetVisibleTextDescription));
            // TextExistsFactory takes the summary. On TextExists the member named Result is later
            // described with the key TextExistsExistsDescription, whose name does not match the
            // member.
            builder.AddCustomAttributes(typeof(TextExistsFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TextExistsDescription));
            // Every OCR text factory in this group keeps its full type name in its key; for
            // example, ClickOCRTextWithBodyFactory maps to ClickOCRTextWithBodyFactoryDescription.
            // Member descriptions for this family go on ClickOCRText, HoverOCRText, GetOCRText and
            // FindOCRText, none of which is named in this block.
            builder.AddCustomAttributes(typeof(ClickOCRTextWithBodyFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextWithBodyFactoryDescription));
            builder.AddCustomAttributes(typeof(HoverOCRTextWithBodyFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverOCRTextWithBodyFactoryDescription));
            builder.AddCustomAttributes(typeof(DoubleClickOCRTextWithBodyFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.DoubleClickOCRTextWithBodyFactoryDescription));
            builder.AddCustomAttributes(typeof(GetOCRTextWithBodyFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetOCRTextWithBodyFactoryDescription));
            builder.AddCustomAttributes(typeof(FindOCRTextWithBodyFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.FindOCRTextWithBodyFactoryDescription));
            // Four OCR engine factories get type-level text here. Member descriptions are
            // registered on MicrosoftAzureComputerVisionOCR, GoogleCloudOCR, GoogleOCR and
            // MicrosoftOCR, and also on MicrosoftCloudOCR, which has no type-level line in this
            // method.
            builder.AddCustomAttributes(typeof(MicrosoftAzureComputerVisionOCRFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftAzureComputerVisionOCRDescription));
            builder.AddCustomAttributes(typeof(GoogleCloudOCRFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoogleCloudOCRDescription));
            // GoogleOCRFactory and GoogleCloudOCRFactory are distinct targets with distinct keys,
            // and their activity classes get different member sets later. The two cannot be merged
            // by editing a single resource string.
            builder.AddCustomAttributes(typeof(GoogleOCRFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoogleOCRDescription));
            builder.AddCustomAttributes(typeof(MicrosoftOCRFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftOCRDescription));
            // OCRTextExistsWithBodyFactory gets a summary, but no member descriptions are
            // registered in this method for an activity class of that family.
            builder.AddCustomAttributes(typeof(OCRTextExistsWithBodyFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OCRTextExistsWithBodyFactoryDescription));
            // The image family starts here. DoubleClickImageWithBodyFactory again keeps its suffix
            // in the key, while ClickImageFactory and HoverImageFactory map to
            // ClickImageDescription and HoverImageDescription.
            builder.AddCustomAttributes(typeof(DoubleClickImageWithBodyFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.DoubleClickImageWithBodyFactoryDescription));
            builder.AddCustomAttributes(typeof(ClickImageFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageDescription));
            builder.AddCustomAttributes(typeof(HoverImageFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverImageDescription));
            // FindImageMatchesFactory and ImageFoundFactory take the summaries. Later,
            // FindImageMatches gets Matches and ContinueOnError, while ImageFound gets only Found.
            builder.AddCustomAttributes(typeof(FindImageMatchesFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.FindImageMatchesDescription));
            builder.AddCustomAttributes(typeof(ImageFoundFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ImageFoundDescription));
            // Wait and On image factories get summaries here. Member texts follow on
            // WaitImageAppear, WaitImageVanish, OnImageAppear and OnImageVanish; the Vanish
            // variants get fewer members than the Appear ones.
            builder.AddCustomAttributes(typeof(WaitImageAppearFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WaitImageAppearDescription));
            builder.AddCustomAttributes(typeof(WaitImageVanishFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WaitImageVanishDescription));
            builder.AddCustomAttributes(typeof(OnImageAppearFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OnImageAppearDescription));
            builder.AddCustomAttributes(typeof(OnImageVanishFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OnImageVanishDescription));
            // LoadImage and SaveImage are registered directly. Each later receives FileName, Image
            // and ContinueOnError descriptions with its own keys.
            builder.AddCustomAttributes(typeof(LoadImage), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.LoadImageDescription));
            builder.AddCustomAttributes(typeof(SaveImage), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SaveImageDescription));

            //Browser
            builder.AddCustomAttributes(typeof(BrowserScopeFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.BrowserScopeDescription));
            // Browser activities mix factory targets with direct ones. BrowserScope, ExtractData,
            // InjectJsScript, InvokeActiveX, InjectDotNetCode, OpenBrowser and SetWebAttribute use
            // factories; CloseTab, GoBack, GoForward, GoHome, NavigateTo and RefreshBrowser are
            // registered directly. In this group the member descriptions always go on the class
            // without the Factory suffix.
            builder.AddCustomAttributes(typeof(CloseTab), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CloseTabDescription));
            builder.AddCustomAttributes(typeof(ExtractDataFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExtractDataDescription));
            builder.AddCustomAttributes(typeof(GoBack), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoBackDescription));
            builder.AddCustomAttributes(typeof(GoForward), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoForwardDescription));
            builder.AddCustomAttributes(typeof(GoHome), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoHomeDescription));
            // InjectJsScriptFactory, InvokeActiveXFactory and InjectDotNetCodeFactory take the
            // summaries. The script and code members described later sit on InjectJsScript,
            // InvokeActiveX and InjectDotNetCode.
            builder.AddCustomAttributes(typeof(InjectJsScriptFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.InjectJsScriptDescription));
            builder.AddCustomAttributes(typeof(InvokeActiveXFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.InvokeActiveXDescription));
            builder.AddCustomAttributes(typeof(InjectDotNetCodeFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.InjectDotNetCodeDescription));
            // NavigateTo is registered by its own class, so it receives this summary plus its Url,
            // Browser and ContinueOnError member texts, all on the same type.
            builder.AddCustomAttributes(typeof(NavigateTo), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.NavigateToDescription));
            // OpenBrowserFactory carries the summary. OpenBrowser itself later gets the largest
            // browser member set, with eleven described properties.
            builder.AddCustomAttributes(typeof(OpenBrowserFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OpenBrowserDescription));
            builder.AddCustomAttributes(typeof(RefreshBrowser), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.RefreshBrowserDescription));
            builder.AddCustomAttributes(typeof(SetWebAttributeFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetWebAttributeDescription));

            // Window
            builder.AddCustomAttributes(typeof(WindowScope), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WindowScopeDescription));
            // Every window activity in this group is registered by its own class. Each of these
            // types therefore ends up with a type-level text here and member texts below, under
            // matching key prefixes such as CloseWindowDescription and
            // CloseWindowUseWindowDescription.
            builder.AddCustomAttributes(typeof(CloseWindow), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CloseWindowDescription));
            builder.AddCustomAttributes(typeof(GetActiveWindow), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetActiveWindowDescription));
            builder.AddCustomAttributes(typeof(HideWindow), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HideWindowDescription));
            builder.AddCustomAttributes(typeof(MaximizeWindow), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MaximizeWindowDescription));
            builder.AddCustomAttributes(typeof(MinimizeWindow), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MinimizeWindowDescription));
            builder.AddCustomAttributes(typeof(MoveWindow), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MoveWindowDescription));
            builder.AddCustomAttributes(typeof(RestoreWindow), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.RestoreWindowDescription));
            builder.AddCustomAttributes(typeof(ShowWindow), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ShowWindowDescription));

            // GenericTriggers
            builder.AddCustomAttributes(typeof(ClickTriggerV2), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTriggerV2Description));
            // These are the generic trigger types. Their member descriptions later reuse several
            // keys from the first-generation ClickTrigger and KeyPressTrigger, so those resource
            // strings serve both generations.
            builder.AddCustomAttributes(typeof(KeyPressTriggerV2), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.KeyPressTriggerV2Description));
            builder.AddCustomAttributes(typeof(ElementStateChangeTrigger), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ElementStateChangeTriggerDescription));
            builder.AddCustomAttributes(typeof(ElementAttributeChangeTrigger), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ElementAttributeChangeTriggerDescription));

            //triggers
            //UIAutomation
            builder.AddCustomAttributes(typeof(HotkeyTrigger), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HotkeyTriggerDescription));
            // First-generation triggers. At type level every V2-suffixed trigger has its own key
            // ending in V2Description, while at member level the two generations share keys. The
            // summaries can therefore differ while common properties show identical text.
            builder.AddCustomAttributes(typeof(KeyPressTrigger), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.KeyPressTriggerDescription));
            builder.AddCustomAttributes(typeof(ClickTrigger), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTriggerDescription));
            builder.AddCustomAttributes(typeof(MouseTrigger), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MouseTriggerDescription));
            builder.AddCustomAttributes(typeof(ClickImageTrigger), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageTriggerDescription));
            // typeof with empty angle brackets names the open generic type definition. The
            // description is attached to GetEventInfo<> itself, not to any closed construction,
            // and it is the only generic target in this method.
            builder.AddCustomAttributes(typeof(GetEventInfo<>), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetEventInfoDescription));
            // MonitorEvents later gets RepeatForever and ContinueOnError member texts with its own
            // keys.
            builder.AddCustomAttributes(typeof(MonitorEvents), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MonitorEventsDescription));
            builder.AddCustomAttributes(typeof(GetSourceElement), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetSourceElementDescription));
            // ReplayUserEvent gets a summary but no member descriptions in this method, whereas
            // ReplayUserEventV2 later gets an EventInfo description.
            builder.AddCustomAttributes(typeof(ReplayUserEvent), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ReplayUserEventDescription));
            // SystemTrigger later gets TriggerInput and EventMode member texts; its V2 counterpart
            // gets only TriggerInput, using the same key.
            builder.AddCustomAttributes(typeof(SystemTrigger), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SystemTriggerDescription));

            //UIAutomation
            builder.AddCustomAttributes(typeof(ClickImageTriggerV2), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageTriggerV2Description));
            // Second-generation automation types. UseForegroundScopeFactory sits among them, and
            // its key UseForegroundDescription drops both Scope and Factory from the type name.
            builder.AddCustomAttributes(typeof(SystemTriggerV2), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SystemTriggerV2Description));
            builder.AddCustomAttributes(typeof(HotkeyTriggerV2), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HotkeyTriggerV2Description));
            builder.AddCustomAttributes(typeof(MouseTriggerV2), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MouseTriggerV2Description));
            builder.AddCustomAttributes(typeof(UseForegroundScopeFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.UseForegroundDescription));
            // GetSourceElementV2 and ReplayUserEventV2 both later describe an EventInfo member
            // with the single key EventInfoDescription, so that text stays identical on both.
            builder.AddCustomAttributes(typeof(GetSourceElementV2), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetSourceElementV2Description));
            builder.AddCustomAttributes(typeof(ReplayUserEventV2), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ReplayUserEventV2Description));

            //os
            builder.AddCustomAttributes(typeof(GetFromClipboardFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetFromClipboardDescription));
            // The system group mixes direct and factory targets. SetToClipboard, OpenApplication,
            // StartProcess, GetPassword, BlockUserInput, ExportUiTree and CellScope are registered
            // directly, while the clipboard read, copy, close and callout entries use factories.
            builder.AddCustomAttributes(typeof(SetToClipboard), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetToClipboardDescription));
            builder.AddCustomAttributes(typeof(CopySelectedTextFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CopySelectedTextDescription));
            // CloseApplicationFactory takes the summary, and CloseApplication later gets just a
            // ContinueOnError description.
            builder.AddCustomAttributes(typeof(CloseApplicationFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CloseApplicationDescription));
            builder.AddCustomAttributes(typeof(OpenApplication), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OpenApplicationDescription));
            builder.AddCustomAttributes(typeof(StartProcess), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.StartProcessDescription));
            // GetPassword is a direct target; its Password and Result members are described later
            // with keys prefixed GetPassword.
            builder.AddCustomAttributes(typeof(GetPassword), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetPasswordDescription));
            builder.AddCustomAttributes(typeof(CalloutFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CalloutDescription));
            // BlockUserInput gets a type-level text only; no member descriptions for it appear in
            // this method.
            builder.AddCustomAttributes(typeof(BlockUserInput), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.BlockUserInputDescription));
            builder.AddCustomAttributes(typeof(ExportUiTree), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExportUiTreeDescription));
            // The key CalloutScopeDescription drops the WithBodyFactory suffix, unlike the
            // DoubleClick entries, which keep it in full.
            builder.AddCustomAttributes(typeof(CalloutScopeWithBodyFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CalloutScopeDescription));
            // CellScope later gets ColumnName, RowNumber and TableRow descriptions. Their keys
            // (ColumnNameDescription, RowNumberDescription, TableRowDescription) carry no
            // CellScope prefix, so searching by type name misses them.
            builder.AddCustomAttributes(typeof(CellScope), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CellScopeDescription));

            //sap
            {
                //activities
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ClickToolbarButton), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickToolbarButtonDescription));
                // The braces around the SAP entries open a plain statement block. Because it
                // declares nothing, it changes no scoping and only groups the lines. Most SAP
                // types are written with the full UiPath.Core.Activities.SAP namespace, which
                // fixes the lookup to that namespace whatever same-named types the imported
                // namespaces bring in.
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.SelectMenuItem), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectMenuItemDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ReadStatusbar), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ReadStatusbarDescription));
                // ExpandTree, ExpandALVTree and ExpandALVHierarchicalTable each get their own
                // summary key. Their member sets later differ widely: Item, Path, and a set of
                // level and column members.
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandTree), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExpandTreeDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandALVTree), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExpandALVTreeDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandALVHierarchicalTable), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExpandALVHierarchicalTableDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ClickPictureOnScreen), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickPictureOnScreenDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.SelectDatesInCalendar), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectDatesInCalendarDescription));
                // LogonFactory is written unqualified, so it resolves through the usings and
                // enclosing namespaces. The member descriptions further down target the fully
                // qualified UiPath.Core.Activities.SAP.Logon instead.
                builder.AddCustomAttributes(typeof(LogonFactory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.LogonDescription));
                // Login is registered directly and later gets ten member descriptions, including
                // both Password and SecurePassword.
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.Login), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.LoginDescription));
                // CallTransaction later gets Transaction and ContinueOnError member texts; its
                // ContinueOnError borrows the SelectItem key.
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.CallTransaction), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CallTransactionDescription));

                //triggers
                builder.AddCustomAttributes(typeof(SapSessionTrigger), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SapSessionTriggerDescription));
            }

            //AnchorContextAware
            builder.AddCustomAttributes(typeof(AnchorContextAware), nameof(AnchorContextAware.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickContinueOnErrorDescription));

            // Core activities
            builder.AddCustomAttributes(typeof(Click), nameof(Click.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickContinueOnErrorDescription));
            // From here on, each call uses the three-argument overload, which attaches the
            // attribute to the named member of the given type. nameof(Click.DelayMS) becomes the
            // plain string "DelayMS" at compile time, and the compiler rejects it if Click has no
            // accessible member by that name. Renaming the property therefore breaks the build
            // here rather than leaving a description aimed at nothing.
            builder.AddCustomAttributes(typeof(Click), nameof(Click.DelayMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickDelayMSDescription));
            builder.AddCustomAttributes(typeof(Click), nameof(Click.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickDelayBeforeDescription));
            // ClickType, MouseButton and KeyModifiers reappear on ClickText, ClickOCRText,
            // ClickImage and ClickPictureOnScreen. Of those, only ClickPictureOnScreen reuses
            // these exact Click keys; the others use keys of their own.
            builder.AddCustomAttributes(typeof(Click), nameof(Click.ClickType), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickClickTypeDescription));
            builder.AddCustomAttributes(typeof(Click), nameof(Click.MouseButton), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickMouseButtonDescription));
            builder.AddCustomAttributes(typeof(Click), nameof(Click.KeyModifiers), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickKeyModifiersDescription));
            builder.AddCustomAttributes(typeof(Click), nameof(Click.SendWindowMessages), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickSendWindowMessagesDescription));
            builder.AddCustomAttributes(typeof(Click), nameof(Click.SimulateClick), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickSimulateClickDescription));
            // The key ClickAlterIfDisabled has no Description suffix, unlike its neighbours. The
            // same holds for the AlterIfDisabled keys of TypeSecureText, TypeInto, Check,
            // SelectItem, SelectMultipleItems and SetValue, so these must be referenced by the
            // exact names shown.
            builder.AddCustomAttributes(typeof(Click), nameof(Click.AlterIfDisabled), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickAlterIfDisabled));
            builder.AddCustomAttributes(typeof(Click), nameof(Click.CursorMotionType), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CursorMotionTypeDescription));
            // Inside this namespace, the short name Properties resolves to
            // UiPath.Core.Activities.Design.Properties, which holds the
            // UiPath_Core_Activities_Design class. Reaching the second resource class,
            // UiPath_UIAutomationNext, therefore needs the full UiPath.UIAutomationNext.Properties
            // path.
            builder.AddCustomAttributes(typeof(Click), nameof(Click.UnblockInput), new DescriptionAttribute(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.PropertyUnblockInputDescription));

            // Hover gets six member descriptions: SimulateHover, SendWindowMessages, DelayMS,
            // DelayBefore, ContinueOnError and CursorMotionType. It gets no click-type or modifier
            // members.
            builder.AddCustomAttributes(typeof(Hover), nameof(Hover.SimulateHover), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverSimulateHoverDescription));
            builder.AddCustomAttributes(typeof(Hover), nameof(Hover.SendWindowMessages), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverSendWindowMessagesDescription));
            builder.AddCustomAttributes(typeof(Hover), nameof(Hover.DelayMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverDelayMSDescription));
            builder.AddCustomAttributes(typeof(Hover), nameof(Hover.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverDelayBeforeDescription));
            builder.AddCustomAttributes(typeof(Hover), nameof(Hover.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverContinueOnErrorDescription));
            // CursorMotionTypeDescription has no type prefix and is also used for
            // Click.CursorMotionType, so editing that one resource string changes the text on both
            // activities.
            builder.AddCustomAttributes(typeof(Hover), nameof(Hover.CursorMotionType), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CursorMotionTypeDescription));

            // Secure Type
            builder.AddCustomAttributes(typeof(TypeSecureText), nameof(TypeSecureText.SecureText), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeSecureTextSecureTextDescription));
            // TypeSecureText describes SecureText where TypeInto describes Text. Its other ten
            // members line up name for name with TypeInto, yet every one uses a
            // TypeSecureText-prefixed key, so the two can diverge.
            builder.AddCustomAttributes(typeof(TypeSecureText), nameof(TypeSecureText.SimulateType), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeSecureTextSimulateTypeDescription));
            builder.AddCustomAttributes(typeof(TypeSecureText), nameof(TypeSecureText.SendWindowMessages), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeSecureTextSendWindowMessagesDescription));
            builder.AddCustomAttributes(typeof(TypeSecureText), nameof(TypeSecureText.DelayMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeSecureTextDelayMSDescription));
            builder.AddCustomAttributes(typeof(TypeSecureText), nameof(TypeSecureText.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeSecureTextDelayBeforeDescription));
            // DelayBetweenKeys, ClickBeforeTyping, EmptyField and Activate appear on
            // TypeSecureText, SendHotkey and TypeInto. Each of the three uses its own prefixed
            // key, so a wording change must be made three times to stay consistent.
            builder.AddCustomAttributes(typeof(TypeSecureText), nameof(TypeSecureText.DelayBetweenKeys), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeSecureTextDelayBetweenKeysDescription));
            builder.AddCustomAttributes(typeof(TypeSecureText), nameof(TypeSecureText.ClickBeforeTyping), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeSecureTextClickBeforeTypingDescription));
            builder.AddCustomAttributes(typeof(TypeSecureText), nameof(TypeSecureText.EmptyField), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeSecureTextEmptyFieldDescription));
            builder.AddCustomAttributes(typeof(TypeSecureText), nameof(TypeSecureText.Activate), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeSecureTextActivateDescription));
            builder.AddCustomAttributes(typeof(TypeSecureText), nameof(TypeSecureText.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeSecureTextContinueOnErrorDescription));
            builder.AddCustomAttributes(typeof(TypeSecureText), nameof(TypeSecureText.AlterIfDisabled), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeSecureTextAlterIfDisabled));

            // Send Hotkey
            builder.AddCustomAttributes(typeof(SendHotkey), nameof(SendHotkey.KeyModifiers), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SendHotkeyKeyModifiersDescription));
            // SendHotkey describes Key, SpecialKey and KeyModifiers in addition to the typing
            // members it shares with TypeInto. Unlike TypeInto and TypeSecureText, it gets no
            // AlterIfDisabled description.
            builder.AddCustomAttributes(typeof(SendHotkey), nameof(SendHotkey.Key), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SendHotkeyKeyDescription));
            builder.AddCustomAttributes(typeof(SendHotkey), nameof(SendHotkey.SpecialKey), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SendHotkeySpecialKeyDescription));
            builder.AddCustomAttributes(typeof(SendHotkey), nameof(SendHotkey.SendWindowMessages), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SendHotkeySendWindowMessagesDescription));
            builder.AddCustomAttributes(typeof(SendHotkey), nameof(SendHotkey.DelayMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SendHotkeyDelayMSDescription));
            builder.AddCustomAttributes(typeof(SendHotkey), nameof(SendHotkey.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SendHotkeyDelayBeforeDescription));
            builder.AddCustomAttributes(typeof(SendHotkey), nameof(SendHotkey.DelayBetweenKeys), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SendHotkeyDelayBetweenKeysDescription));
            builder.AddCustomAttributes(typeof(SendHotkey), nameof(SendHotkey.ClickBeforeTyping), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SendHotkeyClickBeforeTypingDescription));
            builder.AddCustomAttributes(typeof(SendHotkey), nameof(SendHotkey.EmptyField), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SendHotkeyEmptyFieldDescription));
            builder.AddCustomAttributes(typeof(SendHotkey), nameof(SendHotkey.Activate), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SendHotkeyActivateDescription));
            builder.AddCustomAttributes(typeof(SendHotkey), nameof(SendHotkey.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SendHotkeyContinueOnErrorDescription));

            // Type Into
            builder.AddCustomAttributes(typeof(TypeInto), nameof(TypeInto.Text), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeIntoTextDescription));
            // TypeInto repeats the TypeSecureText member list, with Text in place of SecureText,
            // each under a TypeInto-prefixed key.
            builder.AddCustomAttributes(typeof(TypeInto), nameof(TypeInto.SimulateType), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeIntoSimulateTypeDescription));
            builder.AddCustomAttributes(typeof(TypeInto), nameof(TypeInto.SendWindowMessages), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeIntoSendWindowMessagesDescription));
            builder.AddCustomAttributes(typeof(TypeInto), nameof(TypeInto.DelayMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeIntoDelayMSDescription));
            builder.AddCustomAttributes(typeof(TypeInto), nameof(TypeInto.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeIntoDelayBeforeDescription));
            builder.AddCustomAttributes(typeof(TypeInto), nameof(TypeInto.DelayBetweenKeys), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeIntoDelayBetweenKeysDescription));
            builder.AddCustomAttributes(typeof(TypeInto), nameof(TypeInto.ClickBeforeTyping), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeIntoClickBeforeTypingDescription));
            builder.AddCustomAttributes(typeof(TypeInto), nameof(TypeInto.EmptyField), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeIntoEmptyFieldDescription));
            builder.AddCustomAttributes(typeof(TypeInto), nameof(TypeInto.Activate), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeIntoActivateDescription));
            builder.AddCustomAttributes(typeof(TypeInto), nameof(TypeInto.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeIntoContinueOnErrorDescription));
            builder.AddCustomAttributes(typeof(TypeInto), nameof(TypeInto.AlterIfDisabled), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TypeIntoAlterIfDisabled));

            // Check
            builder.AddCustomAttributes(typeof(Check), nameof(Check.Action), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CheckActionDescription));
            // Check, SelectItem, SelectMultipleItems, SetValue and SetWebAttribute describe a
            // DelayAfter member where the click and typing activities describe DelayMS. Both delay
            // names exist across this method and are not interchangeable.
            builder.AddCustomAttributes(typeof(Check), nameof(Check.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CheckDelayBeforeDescription));
            builder.AddCustomAttributes(typeof(Check), nameof(Check.DelayAfter), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CheckDelayAfterDescription));
            builder.AddCustomAttributes(typeof(Check), nameof(Check.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CheckContinueOnErrorDescription));
            builder.AddCustomAttributes(typeof(Check), nameof(Check.AlterIfDisabled), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CheckAlterIfDisabled));

            // Select Item
            builder.AddCustomAttributes(typeof(SelectItem), nameof(SelectItem.Item), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemItemDescription));
            // The SelectItem keys for DelayBefore, DelayAfter and ContinueOnError are reused by
            // most SAP activities further down. Rewording them here changes those SAP properties
            // as well.
            builder.AddCustomAttributes(typeof(SelectItem), nameof(SelectItem.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemDelayBeforeDescription));
            builder.AddCustomAttributes(typeof(SelectItem), nameof(SelectItem.DelayAfter), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemDelayAfterDescription));
            builder.AddCustomAttributes(typeof(SelectItem), nameof(SelectItem.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemContinueOnErrorDescription));
            builder.AddCustomAttributes(typeof(SelectItem), nameof(SelectItem.AlterIfDisabled), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemAlterIfDisabled));

            // Select Multiple Items
            builder.AddCustomAttributes(typeof(SelectMultipleItems), nameof(SelectMultipleItems.MultipleItems), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectMultipleItemsMultipleItemsDescription));
            // AddToSelection is the one member SelectMultipleItems has beyond the SelectItem
            // pattern; MultipleItems takes the place of Item.
            builder.AddCustomAttributes(typeof(SelectMultipleItems), nameof(SelectMultipleItems.AddToSelection), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectMultipleItemsAddToSelectionDescription));
            builder.AddCustomAttributes(typeof(SelectMultipleItems), nameof(SelectMultipleItems.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectMultipleItemsDelayBeforeDescription));
            builder.AddCustomAttributes(typeof(SelectMultipleItems), nameof(SelectMultipleItems.DelayAfter), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectMultipleItemsDelayAfterDescription));
            builder.AddCustomAttributes(typeof(SelectMultipleItems), nameof(SelectMultipleItems.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectMultipleItemsContinueOnErrorDescription));
            builder.AddCustomAttributes(typeof(SelectMultipleItems), nameof(SelectMultipleItems.AlterIfDisabled), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectMultipleItemsAlterIfDisabled));

            // Get Value
            builder.AddCustomAttributes(typeof(GetValue), nameof(GetValue.Value), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetValueValueDescription));
            // GetValue gets only Value and ContinueOnError descriptions.
            builder.AddCustomAttributes(typeof(GetValue), nameof(GetValue.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetValueContinueOnErrorDescription));

            // Set Value
            builder.AddCustomAttributes(typeof(SetValue), nameof(SetValue.Text), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetValueTextDescription));
            // SetValue describes Text plus the DelayBefore and DelayAfter pair and
            // AlterIfDisabled, mirroring SelectItem with Text in place of Item.
            builder.AddCustomAttributes(typeof(SetValue), nameof(SetValue.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetValueDelayBeforeDescription));
            builder.AddCustomAttributes(typeof(SetValue), nameof(SetValue.DelayAfter), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetValueDelayAfterDescription));
            builder.AddCustomAttributes(typeof(SetValue), nameof(SetValue.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetValueContinueOnErrorDescription));
            builder.AddCustomAttributes(typeof(SetValue), nameof(SetValue.AlterIfDisabled), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetValueAlterIfDisabled));

            // Activate
            builder.AddCustomAttributes(typeof(Activate), nameof(Activate.DelayMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ActivateDelayMSDescription));
            // Activate uses the DelayMS and DelayBefore pair rather than DelayAfter, matching
            // Click and Hover.
            builder.AddCustomAttributes(typeof(Activate), nameof(Activate.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ActivateDelayBeforeDescription));
            builder.AddCustomAttributes(typeof(Activate), nameof(Activate.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ActivateContinueOnErrorDescription));

            // Highlight
            builder.AddCustomAttributes(typeof(Highlight), nameof(Highlight.HighlightTime), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HighlightHighlightTimeDescription));
            // Highlight gets HighlightTime, Color and ContinueOnError texts; no delay members are
            // described for it.
            builder.AddCustomAttributes(typeof(Highlight), nameof(Highlight.Color), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HighlightColorDescription));
            builder.AddCustomAttributes(typeof(Highlight), nameof(Highlight.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HighlightContinueOnErrorDescription));

            // SetFocus
            builder.AddCustomAttributes(typeof(SetFocus), nameof(SetFocus.DelayMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetFocusDelayMSDescription));
            // SetFocus mirrors Activate's three members under SetFocus-prefixed keys.
            builder.AddCustomAttributes(typeof(SetFocus), nameof(SetFocus.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetFocusDelayBeforeDescription));
            builder.AddCustomAttributes(typeof(SetFocus), nameof(SetFocus.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetFocusContinueOnErrorDescription));

            // ***************  AnchorBase  ************
            builder.AddCustomAttributes(typeof(AnchorBase), nameof(AnchorBase.AnchorPosition), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.AnchorBaseAnchorPositionDescription));
            // AnchorBase has both a type-level text (registered above) and these two member texts
            // on the same type.
            builder.AddCustomAttributes(typeof(AnchorBase), nameof(AnchorBase.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.AnchorBaseContinueOnErrorDescription));

            // FindRelative
            builder.AddCustomAttributes(typeof(FindRelative), nameof(FindRelative.RelativeElement), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.FindRelativeRelativeElementDescription));
            // FindRelative gets the RelativeElement and ContinueOnError texts; its summary lives
            // on FindRelativeFactory.
            builder.AddCustomAttributes(typeof(FindRelative), nameof(FindRelative.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.FindRelativeContinueOnErrorDescription));

            // IndicateOnScreen
            builder.AddCustomAttributes(typeof(IndicateOnScreen), nameof(IndicateOnScreen.SelectScreenRegion), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.IndicateOnScreenSelectScreenRegionDescription));
            // IndicateOnScreen describes SelectScreenRegion, HidePreview, SelectedUiElement and
            // ContinueOnError. Its summary was registered on this same type earlier.
            builder.AddCustomAttributes(typeof(IndicateOnScreen), nameof(IndicateOnScreen.HidePreview), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.IndicateOnScreenHidePreviewDescription));
            builder.AddCustomAttributes(typeof(IndicateOnScreen), nameof(IndicateOnScreen.SelectedUiElement), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.IndicateOnScreenSelectedUiElementDescription));
            builder.AddCustomAttributes(typeof(IndicateOnScreen), nameof(IndicateOnScreen.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.IndicateOnScreenContinueOnErrorDescription));

            // A lone entry with no heading: UiElementExists gets only its Exists member described.
            builder.AddCustomAttributes(typeof(UiElementExists), nameof(UiElementExists.Exists), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.UiElementExistsExistsDescription));

            // WaitUiElementAppear
            builder.AddCustomAttributes(typeof(WaitUiElementAppear), nameof(WaitUiElementAppear.FoundElement), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WaitUiElementAppearFoundElementDescription));
            // WaitUiElementAppear and OnUiElementAppear expose the same member names
            // (FoundElement, WaitVisible, WaitActive, ContinueOnError), but each uses its own
            // prefixed keys. Only the On variant also gets RepeatForever.
            builder.AddCustomAttributes(typeof(WaitUiElementAppear), nameof(WaitUiElementAppear.WaitVisible), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WaitUiElementAppearWaitVisibleDescription));
            builder.AddCustomAttributes(typeof(WaitUiElementAppear), nameof(WaitUiElementAppear.WaitActive), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WaitUiElementAppearWaitActiveDescription));
            builder.AddCustomAttributes(typeof(WaitUiElementAppear), nameof(WaitUiElementAppear.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WaitUiElementAppearContinueOnErrorDescription));

            // WaitUiElementVanish
            builder.AddCustomAttributes(typeof(WaitUiElementVanish), nameof(WaitUiElementVanish.WaitNotVisible), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WaitUiElementVanishWaitNotVisibleDescription));
            // WaitUiElementVanish describes WaitNotVisible, WaitNotActive and ContinueOnError; it
            // has no FoundElement entry, unlike the Appear variant.
            builder.AddCustomAttributes(typeof(WaitUiElementVanish), nameof(WaitUiElementVanish.WaitNotActive), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WaitUiElementVanishWaitNotActiveDescription));
            builder.AddCustomAttributes(typeof(WaitUiElementVanish), nameof(WaitUiElementVanish.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WaitUiElementVanishContinueOnErrorDescription));

            // ********************  FindChildren  ***************
            builder.AddCustomAttributes(typeof(FindChildren), nameof(FindChildren.Filter), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.FindChildrenFilterDescription));
            // FindChildren describes Filter, Scope, Children and ContinueOnError. Scope here is a
            // member name of FindChildren, unrelated to the BrowserScope and WindowScope types.
            builder.AddCustomAttributes(typeof(FindChildren), nameof(FindChildren.Scope), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.FindChildrenScopeDescription));
            builder.AddCustomAttributes(typeof(FindChildren), nameof(FindChildren.Children), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.FindChildrenChildrenDescription));
            builder.AddCustomAttributes(typeof(FindChildren), nameof(FindChildren.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.FindChildrenContinueOnErrorDescription));

            // GetAncestor
            builder.AddCustomAttributes(typeof(GetAncestor), nameof(GetAncestor.UpLevels), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetAncestorUpLevelsDescription));
            // GetAncestor describes UpLevels, Ancestor and ContinueOnError.
            builder.AddCustomAttributes(typeof(GetAncestor), nameof(GetAncestor.Ancestor), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetAncestorAncestorDescription));
            builder.AddCustomAttributes(typeof(GetAncestor), nameof(GetAncestor.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetAncestorContinueOnErrorDescription));

            // ElementScope
            builder.AddCustomAttributes(typeof(ElementScope), nameof(ElementScope.UiElement), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ElementScopeUiElementDescription));
            // ElementScope describes UiElement and ContinueOnError; its summary sits on
            // ElementScopeFactory.
            builder.AddCustomAttributes(typeof(ElementScope), nameof(ElementScope.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ElementScopeContinueOnErrorDescription));

            // GetAttribute
            builder.AddCustomAttributes(typeof(GetAttribute), nameof(GetAttribute.Result), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetAttributeResultDescription));
            // GetAttribute describes Result, Attribute and ContinueOnError.
            builder.AddCustomAttributes(typeof(GetAttribute), nameof(GetAttribute.Attribute), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetAttributeAttributeDescription));
            builder.AddCustomAttributes(typeof(GetAttribute), nameof(GetAttribute.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetAttributeContinueOnErrorDescription));

            // SetClippingRegion
            builder.AddCustomAttributes(typeof(SetClippingRegion), nameof(SetClippingRegion.Direction), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetClippingRegionDirectionDescription));
            // SetClippingRegion describes Direction, Size, Region, Element and ContinueOnError.
            // Its summary was put on this same class directly.
            builder.AddCustomAttributes(typeof(SetClippingRegion), nameof(SetClippingRegion.Size), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetClippingRegionSizeDescription));
            builder.AddCustomAttributes(typeof(SetClippingRegion), nameof(SetClippingRegion.Region), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetClippingRegionRegionDescription));
            builder.AddCustomAttributes(typeof(SetClippingRegion), nameof(SetClippingRegion.Element), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetClippingRegionElementDescription));
            builder.AddCustomAttributes(typeof(SetClippingRegion), nameof(SetClippingRegion.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetClippingRegionContinueOnErrorDescription));

            // GetPosition
            builder.AddCustomAttributes(typeof(GetPosition), nameof(GetPosition.Rectangle), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetPositionRectangleDescription));
            // GetPosition describes Rectangle and ContinueOnError.
            builder.AddCustomAttributes(typeof(GetPosition), nameof(GetPosition.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetPositionContinueOnErrorDescription));

            // TakeScreenshot
            builder.AddCustomAttributes(typeof(TakeScreenshot), nameof(TakeScreenshot.Screenshot), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TakeScreenshotScreenshotDescription));
            // TakeScreenshot's delay member is WaitBefore, with key
            // TakeScreenshotWaitBeforeDescription, not the DelayBefore used by most activities.
            builder.AddCustomAttributes(typeof(TakeScreenshot), nameof(TakeScreenshot.WaitBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TakeScreenshotWaitBeforeDescription));
            builder.AddCustomAttributes(typeof(TakeScreenshot), nameof(TakeScreenshot.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TakeScreenshotContinueOnErrorDescription));

            // WaitAttribute
            builder.AddCustomAttributes(typeof(WaitAttribute), nameof(WaitAttribute.Attribute), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WaitAttributeAttributeDescription));
            // WaitAttribute describes Attribute, AttributeValue, TimeoutMS, Element and
            // ContinueOnError, each with a WaitAttribute-prefixed key.
            builder.AddCustomAttributes(typeof(WaitAttribute), nameof(WaitAttribute.AttributeValue), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WaitAttributeAttributeValueDescription));
            builder.AddCustomAttributes(typeof(WaitAttribute), nameof(WaitAttribute.TimeoutMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WaitAttributeTimeoutMSDescription));
            builder.AddCustomAttributes(typeof(WaitAttribute), nameof(WaitAttribute.Element), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WaitAttributeElementDescription));
            builder.AddCustomAttributes(typeof(WaitAttribute), nameof(WaitAttribute.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WaitAttributeContinueOnErrorDescription));

            // OnUiElementAppear
            builder.AddCustomAttributes(typeof(OnUiElementAppear), nameof(OnUiElementAppear.WaitVisible), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OnUiElementAppearWaitVisibleDescription));
            // OnUiElementAppear adds RepeatForever to the Wait member set. OnUiElementVanish,
            // OnImageAppear and OnImageVanish get RepeatForever as well, each with its own key.
            builder.AddCustomAttributes(typeof(OnUiElementAppear), nameof(OnUiElementAppear.WaitActive), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OnUiElementAppearWaitActiveDescription));
            builder.AddCustomAttributes(typeof(OnUiElementAppear), nameof(OnUiElementAppear.FoundElement), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OnUiElementAppearFoundElementDescription));
            builder.AddCustomAttributes(typeof(OnUiElementAppear), nameof(OnUiElementAppear.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OnUiElementAppearContinueOnErrorDescription));
            builder.AddCustomAttributes(typeof(OnUiElementAppear), nameof(OnUiElementAppear.RepeatForever), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OnUiElementAppearRepeatForeverDescription));

            // OnUiElementVanish
            builder.AddCustomAttributes(typeof(OnUiElementVanish), nameof(OnUiElementVanish.WaitNotVisible), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OnUiElementVanishWaitNotVisibleDescription));
            // OnUiElementVanish describes WaitNotVisible, WaitNotActive, ContinueOnError and
            // RepeatForever.
            builder.AddCustomAttributes(typeof(OnUiElementVanish), nameof(OnUiElementVanish.WaitNotActive), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OnUiElementVanishWaitNotActiveDescription));
            builder.AddCustomAttributes(typeof(OnUiElementVanish), nameof(OnUiElementVanish.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OnUiElementVanishContinueOnErrorDescription));
            builder.AddCustomAttributes(typeof(OnUiElementVanish), nameof(OnUiElementVanish.RepeatForever), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OnUiElementVanishRepeatForeverDescription));

            //ClickText
            builder.AddCustomAttributes(typeof(ClickText), nameof(ClickText.DelayMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTextDelayMSDescription));
            // ClickText gets ten member texts: the Click-style delay and mouse members plus Text,
            // Occurrence and FormattedText, all under ClickText-prefixed keys.
            builder.AddCustomAttributes(typeof(ClickText), nameof(ClickText.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTextDelayBeforeDescription));
            builder.AddCustomAttributes(typeof(ClickText), nameof(ClickText.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTextContinueOnErrorDescription));
            builder.AddCustomAttributes(typeof(ClickText), nameof(ClickText.ClickType), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTextClickTypeDescription));
            builder.AddCustomAttributes(typeof(ClickText), nameof(ClickText.MouseButton), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTextMouseButtonDescription));
            builder.AddCustomAttributes(typeof(ClickText), nameof(ClickText.Text), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTextTextDescription));
            builder.AddCustomAttributes(typeof(ClickText), nameof(ClickText.Occurrence), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTextOccurrenceDescription));
            builder.AddCustomAttributes(typeof(ClickText), nameof(ClickText.SendWindowMessages), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTextSendWindowMessagesDescription));
            builder.AddCustomAttributes(typeof(ClickText), nameof(ClickText.FormattedText), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTextFormattedTextDescription));
            builder.AddCustomAttributes(typeof(ClickText), nameof(ClickText.KeyModifiers), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTextKeyModifiersDescription));

            //HoverText
            builder.AddCustomAttributes(typeof(HoverText), nameof(HoverText.Text), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverTextTextDescription));
            // HoverText describes Text, Occurrence, SendWindowMessages, FormattedText, DelayMS,
            // DelayBefore and ContinueOnError. It has no click-type, mouse-button or modifier
            // members.
            builder.AddCustomAttributes(typeof(HoverText), nameof(HoverText.Occurrence), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverTextOccurrenceDescription));
            builder.AddCustomAttributes(typeof(HoverText), nameof(HoverText.SendWindowMessages), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverTextSendWindowMessagesDescription));
            builder.AddCustomAttributes(typeof(HoverText), nameof(HoverText.FormattedText), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverTextFormattedTextDescription));
            builder.AddCustomAttributes(typeof(HoverText), nameof(HoverText.DelayMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverTextDelayMSDescription));
            builder.AddCustomAttributes(typeof(HoverText), nameof(HoverText.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverTextDelayBeforeDescription));
            builder.AddCustomAttributes(typeof(HoverText), nameof(HoverText.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverTextContinueOnErrorDescription));

            //FindText
            builder.AddCustomAttributes(typeof(FindText), nameof(FindText.Text), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.FindTextTextDescription));
            // FindText describes Text, Occurrence, UiElement, FormattedText and ContinueOnError.
            builder.AddCustomAttributes(typeof(FindText), nameof(FindText.Occurrence), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.FindTextOccurrenceDescription));
            builder.AddCustomAttributes(typeof(FindText), nameof(FindText.UiElement), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.FindTextUiElementDescription));
            builder.AddCustomAttributes(typeof(FindText), nameof(FindText.FormattedText), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.FindTextFormattedTextDescription));
            builder.AddCustomAttributes(typeof(FindText), nameof(FindText.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.FindTextContinueOnErrorDescription));

            //GetFullText
            builder.AddCustomAttributes(typeof(GetFullText), nameof(GetFullText.Text), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetFullTextTextDescription));
            // GetFullText describes Text, IgnoreHidden and ContinueOnError.
            builder.AddCustomAttributes(typeof(GetFullText), nameof(GetFullText.IgnoreHidden), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetFullTextIgnoreHiddenDescription));
            builder.AddCustomAttributes(typeof(GetFullText), nameof(GetFullText.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetFullTextContinueOnErrorDescription));

            //GetVisibleText
            builder.AddCustomAttributes(typeof(GetVisibleText), nameof(GetVisibleText.Text), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetVisibleTextTextDescription));
            // GetVisibleText describes Text, WordsInfo, Separators, FormattedText and
            // ContinueOnError. WordsInfo is also described on GetOCRText, under a different key.
            builder.AddCustomAttributes(typeof(GetVisibleText), nameof(GetVisibleText.WordsInfo), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetVisibleTextWordsInfoDescription));
            builder.AddCustomAttributes(typeof(GetVisibleText), nameof(GetVisibleText.Separators), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetVisibleTextSeparatorsDescription));
            builder.AddCustomAttributes(typeof(GetVisibleText), nameof(GetVisibleText.FormattedText), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetVisibleTextFormattedTextDescription));
            builder.AddCustomAttributes(typeof(GetVisibleText), nameof(GetVisibleText.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetVisibleTextContinueOnErrorDescription));

            //TextExists
            builder.AddCustomAttributes(typeof(TextExists), nameof(TextExists.Text), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TextExistsTextDescription));
            // The member here is Result, but its key is TextExistsExistsDescription. Code
            // searching resources by member name will not find it; TextExists also gets no
            // ContinueOnError text in this method.
            builder.AddCustomAttributes(typeof(TextExists), nameof(TextExists.Result), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TextExistsExistsDescription));
            builder.AddCustomAttributes(typeof(TextExists), nameof(TextExists.Occurrence), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TextExistsOccurrenceDescription));
            builder.AddCustomAttributes(typeof(TextExists), nameof(TextExists.FormattedText), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TextExistsFormattedTextDescription));

            //CellScope
            builder.AddCustomAttributes(typeof(CellScope), nameof(CellScope.ColumnName), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ColumnNameDescription));
            // The CellScope keys carry no type prefix, so any other use of ColumnNameDescription,
            // RowNumberDescription or TableRowDescription would share this text.
            builder.AddCustomAttributes(typeof(CellScope), nameof(CellScope.RowNumber), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.RowNumberDescription));
            builder.AddCustomAttributes(typeof(CellScope), nameof(CellScope.TableRow), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TableRowDescription));

            builder.AddCustomAttributes(typeof(ClickOCRText), nameof(ClickOCRText.ClickType), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextClickTypeDescription));
            // nameof yields only the simple member name: nameof(ClickText.MouseButton) is the
            // string "MouseButton". The attribute therefore lands on ClickOCRText's own
            // MouseButton property, because the target type comes from typeof(ClickOCRText). The
            // compiler checks the name against ClickText, not against ClickOCRText.
            builder.AddCustomAttributes(typeof(ClickOCRText), nameof(ClickText.MouseButton), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextMouseButtonDescription));
            builder.AddCustomAttributes(typeof(ClickOCRText), nameof(ClickText.SendWindowMessages), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextSendWindowMessagesDescription));
            builder.AddCustomAttributes(typeof(ClickOCRText), nameof(ClickText.KeyModifiers), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextKeyModifiersDescription));
            builder.AddCustomAttributes(typeof(ClickOCRText), nameof(ClickText.DelayMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextDelayMSDescription));
            builder.AddCustomAttributes(typeof(ClickOCRText), nameof(ClickText.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextDelayBeforeDescription));
            builder.AddCustomAttributes(typeof(ClickOCRText), nameof(ClickText.Text), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextTextDescription));
            builder.AddCustomAttributes(typeof(ClickOCRText), nameof(ClickText.Occurrence), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextOccurrenceDescription));
            builder.AddCustomAttributes(typeof(ClickOCRText), nameof(ClickText.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextContinueOnErrorDescription));

            builder.AddCustomAttributes(typeof(HoverOCRText), nameof(HoverOCRText.SendWindowMessages), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverOCRTextSendWindowMessagesDescription));
            // HoverOCRText takes member names from HoverText through nameof and borrows
            // ClickOCRText keys for DelayMS, DelayBefore, Occurrence and ContinueOnError. Only
            // SendWindowMessages and Text use HoverOCRText keys, so most of its texts follow the
            // ClickOCRText wording.
            builder.AddCustomAttributes(typeof(HoverOCRText), nameof(HoverText.DelayMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextDelayMSDescription));
            builder.AddCustomAttributes(typeof(HoverOCRText), nameof(HoverText.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextDelayBeforeDescription));
            builder.AddCustomAttributes(typeof(HoverOCRText), nameof(HoverText.Text), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverOCRTextTextDescription));
            builder.AddCustomAttributes(typeof(HoverOCRText), nameof(HoverText.Occurrence), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextOccurrenceDescription));
            builder.AddCustomAttributes(typeof(HoverOCRText), nameof(ClickText.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextContinueOnErrorDescription));

            builder.AddCustomAttributes(typeof(ClickOCRText), nameof(ClickOCRText.ClickType), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextClickTypeDescription));
            builder.AddCustomAttributes(typeof(ClickOCRText), nameof(ClickText.MouseButton), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextMouseButtonDescription));
            builder.AddCustomAttributes(typeof(ClickOCRText), nameof(ClickText.SendWindowMessages), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextSendWindowMessagesDescription));
            builder.AddCustomAttributes(typeof(ClickOCRText), nameof(ClickText.KeyModifiers), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextKeyModifiersDescription));
            builder.AddCustomAttributes(typeof(ClickOCRText), nameof(ClickText.DelayMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextDelayMSDescription));
            builder.AddCustomAttributes(typeof(ClickOCRText), nameof(ClickText.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextDelayBeforeDescription));
            builder.AddCustomAttributes(typeof(ClickOCRText), nameof(ClickText.Text), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextTextDescription));
            builder.AddCustomAttributes(typeof(ClickOCRText), nameof(ClickText.Occurrence), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextOccurrenceDescription));
            builder.AddCustomAttributes(typeof(ClickOCRText), nameof(ClickText.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextContinueOnErrorDescription));

            // GetOCRText describes Text and WordsInfo with its own keys. Its ContinueOnError uses
            // the name from ClickText and the ClickOCRText key.
            builder.AddCustomAttributes(typeof(GetOCRText), nameof(GetOCRText.Text), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetOCRTextTextDescription));
            builder.AddCustomAttributes(typeof(GetOCRText), nameof(GetOCRText.WordsInfo), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetOCRTextWordsInfoDescription));
            builder.AddCustomAttributes(typeof(GetOCRText), nameof(ClickText.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextContinueOnErrorDescription));

            // FindOCRText describes Text and Element with its own keys and borrows the
            // ClickOCRText keys for Occurrence and ContinueOnError.
            builder.AddCustomAttributes(typeof(FindOCRText), nameof(FindOCRText.Text), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.FindOCRTextTextDescription));
            builder.AddCustomAttributes(typeof(FindOCRText), nameof(FindOCRText.Occurrence), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextOccurrenceDescription));
            builder.AddCustomAttributes(typeof(FindOCRText), nameof(FindOCRText.Element), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.FindOCRTextElementDescription));
            builder.AddCustomAttributes(typeof(FindOCRText), nameof(ClickText.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickOCRTextContinueOnErrorDescription));

            // MicrosoftCloudOCR describes ApiKey, Language, Text, Image, ExtractWords, Scale and
            // Result. It is the one OCR engine type in this method without a type-level summary.
            builder.AddCustomAttributes(typeof(MicrosoftCloudOCR), nameof(MicrosoftCloudOCR.ApiKey), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftCloudOCRApiKeyDescription));
            builder.AddCustomAttributes(typeof(MicrosoftCloudOCR), nameof(MicrosoftCloudOCR.Language), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftCloudOCRLanguageDescription));
            builder.AddCustomAttributes(typeof(MicrosoftCloudOCR), nameof(MicrosoftCloudOCR.Text), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftCloudOCRTextDescription));
            builder.AddCustomAttributes(typeof(MicrosoftCloudOCR), nameof(MicrosoftCloudOCR.Image), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftCloudOCRImageDescription));
            builder.AddCustomAttributes(typeof(MicrosoftCloudOCR), nameof(MicrosoftCloudOCR.ExtractWords), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftCloudOCRExtractWordsDescription));
            builder.AddCustomAttributes(typeof(MicrosoftCloudOCR), nameof(MicrosoftCloudOCR.Scale), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftCloudOCRScaleDescription));
            builder.AddCustomAttributes(typeof(MicrosoftCloudOCR), nameof(MicrosoftCloudOCR.Result), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftCloudOCRResultDescription));

            // MicrosoftAzureComputerVisionOCR has the same member set as MicrosoftCloudOCR plus
            // Endpoint, all under its own prefixed keys.
            builder.AddCustomAttributes(typeof(MicrosoftAzureComputerVisionOCR), nameof(MicrosoftAzureComputerVisionOCR.ApiKey), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftAzureComputerVisionOCRApiKeyDescription));
            builder.AddCustomAttributes(typeof(MicrosoftAzureComputerVisionOCR), nameof(MicrosoftAzureComputerVisionOCR.Endpoint), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftAzureComputerVisionOCREndpointDescription));
            builder.AddCustomAttributes(typeof(MicrosoftAzureComputerVisionOCR), nameof(MicrosoftAzureComputerVisionOCR.Language), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftAzureComputerVisionOCRLanguageDescription));
            builder.AddCustomAttributes(typeof(MicrosoftAzureComputerVisionOCR), nameof(MicrosoftAzureComputerVisionOCR.Text), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftAzureComputerVisionOCRTextDescription));
            builder.AddCustomAttributes(typeof(MicrosoftAzureComputerVisionOCR), nameof(MicrosoftAzureComputerVisionOCR.Image), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftAzureComputerVisionOCRImageDescription));
            builder.AddCustomAttributes(typeof(MicrosoftAzureComputerVisionOCR), nameof(MicrosoftAzureComputerVisionOCR.ExtractWords), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftAzureComputerVisionOCRExtractWordsDescription));
            builder.AddCustomAttributes(typeof(MicrosoftAzureComputerVisionOCR), nameof(MicrosoftAzureComputerVisionOCR.Scale), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftAzureComputerVisionOCRScaleDescription));
            builder.AddCustomAttributes(typeof(MicrosoftAzureComputerVisionOCR), nameof(MicrosoftAzureComputerVisionOCR.Result), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftAzureComputerVisionOCRResultDescription));

            // GoogleCloudOCR adds DetectionMode, ResizeToApiLimits and Region to the shared engine
            // members (ApiKey, Language, Text, Image, ExtractWords, Scale, Result).
            builder.AddCustomAttributes(typeof(GoogleCloudOCR), nameof(GoogleCloudOCR.ApiKey), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoogleCloudOCRApiKeyDescription));
            builder.AddCustomAttributes(typeof(GoogleCloudOCR), nameof(GoogleCloudOCR.DetectionMode), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoogleCloudOCRDetectionModeDescription));
            builder.AddCustomAttributes(typeof(GoogleCloudOCR), nameof(GoogleCloudOCR.ResizeToApiLimits), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoogleCloudOCRResizeToApiLimitsDescription));
            builder.AddCustomAttributes(typeof(GoogleCloudOCR), nameof(GoogleCloudOCR.Language), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoogleCloudOCRLanguageDescription));
            builder.AddCustomAttributes(typeof(GoogleCloudOCR), nameof(GoogleCloudOCR.Text), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoogleCloudOCRTextDescription));
            builder.AddCustomAttributes(typeof(GoogleCloudOCR), nameof(GoogleCloudOCR.Image), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoogleCloudOCRImageDescription));
            builder.AddCustomAttributes(typeof(GoogleCloudOCR), nameof(GoogleCloudOCR.ExtractWords), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoogleCloudOCRExtractWordsDescription));
            builder.AddCustomAttributes(typeof(GoogleCloudOCR), nameof(GoogleCloudOCR.Scale), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoogleCloudOCRScaleDescription));
            builder.AddCustomAttributes(typeof(GoogleCloudOCR), nameof(GoogleCloudOCR.Result), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoogleCloudOCRResultDescription));
            builder.AddCustomAttributes(typeof(GoogleCloudOCR), nameof(GoogleCloudOCR.Region), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoogleCloudOCRRegionDescription));

            // GoogleOCR has no ApiKey; instead it describes AllowedCharacters, DeniedCharacters,
            // Invert and Profile alongside the shared engine members.
            builder.AddCustomAttributes(typeof(GoogleOCR), nameof(GoogleOCR.AllowedCharacters), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoogleOCRAllowedCharactersDescription));
            builder.AddCustomAttributes(typeof(GoogleOCR), nameof(GoogleOCR.DeniedCharacters), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoogleOCRDeniedCharactersDescription));
            builder.AddCustomAttributes(typeof(GoogleOCR), nameof(GoogleOCR.Invert), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoogleOCRInvertDescription));
            builder.AddCustomAttributes(typeof(GoogleOCR), nameof(GoogleOCR.Language), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoogleOCRLanguageDescription));
            builder.AddCustomAttributes(typeof(GoogleOCR), nameof(GoogleOCR.Text), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoogleOCRTextDescription));
            builder.AddCustomAttributes(typeof(GoogleOCR), nameof(GoogleOCR.Image), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoogleOCRImageDescription));
            builder.AddCustomAttributes(typeof(GoogleOCR), nameof(GoogleOCR.ExtractWords), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoogleOCRExtractWordsDescription));
            builder.AddCustomAttributes(typeof(GoogleOCR), nameof(GoogleOCR.Profile), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoogleOCRProfileDescription));
            // This is the only description built by formatting. string.Format fills the {0}
            // placeholder in the resource text with the result of 1.ToString(), which is "1". A
            // resource reading "Default is {0}." would become "Default is 1."; a text with no
            // placeholder passes through unchanged, and one referring to {1} or higher throws
            // FormatException while this method runs.
            builder.AddCustomAttributes(typeof(GoogleOCR), nameof(GoogleOCR.Scale), new DescriptionAttribute(string.Format(Properties.UiPath_Core_Activities_Design.GoogleOCRScaleDescription, 1.ToString())));
            builder.AddCustomAttributes(typeof(GoogleOCR), nameof(GoogleOCR.Result), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoogleOCRResultDescription));

            // MicrosoftOCR describes Language, Text, Image, ExtractWords, Profile, Scale and
            // Result. Unlike GoogleOCR, its Scale text is used as is, without formatting.
            builder.AddCustomAttributes(typeof(MicrosoftOCR), nameof(MicrosoftOCR.Language), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftOCRLanguageDescription));
            builder.AddCustomAttributes(typeof(MicrosoftOCR), nameof(MicrosoftOCR.Text), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftOCRTextDescription));
            builder.AddCustomAttributes(typeof(MicrosoftOCR), nameof(MicrosoftOCR.Image), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftOCRImageDescription));
            builder.AddCustomAttributes(typeof(MicrosoftOCR), nameof(MicrosoftOCR.ExtractWords), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftOCRExtractWordsDescription));
            builder.AddCustomAttributes(typeof(MicrosoftOCR), nameof(MicrosoftOCR.Profile), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftOCRProfileDescription));
            builder.AddCustomAttributes(typeof(MicrosoftOCR), nameof(MicrosoftOCR.Scale), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftOCRScaleDescription));
            builder.AddCustomAttributes(typeof(MicrosoftOCR), nameof(MicrosoftOCR.Result), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MicrosoftOCRResultDescription));

            //ClickImage
            builder.AddCustomAttributes(typeof(ClickImage), nameof(ClickImage.DelayMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageDelayMSDescription));
            // ClickImage describes the Click-style delay, error, click-type, mouse-button,
            // modifier and window-message members. It has no Text or Occurrence, since the target
            // is an image rather than text.
            builder.AddCustomAttributes(typeof(ClickImage), nameof(ClickImage.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageDelayBeforeDescription));
            builder.AddCustomAttributes(typeof(ClickImage), nameof(ClickImage.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageContinueOnErrorDescription));
            builder.AddCustomAttributes(typeof(ClickImage), nameof(ClickImage.ClickType), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageClickTypeDescription));
            builder.AddCustomAttributes(typeof(ClickImage), nameof(ClickImage.MouseButton), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageMouseButtonDescription));
            builder.AddCustomAttributes(typeof(ClickImage), nameof(ClickImage.KeyModifiers), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageKeyModifiersDescription));
            builder.AddCustomAttributes(typeof(ClickImage), nameof(ClickImage.SendWindowMessages), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageSendWindowMessagesDescription));

            //HoverImage
            builder.AddCustomAttributes(typeof(HoverImage), nameof(HoverImage.SendWindowMessages), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverImageSendWindowMessagesDescription));
            // HoverImage describes SendWindowMessages, KeyModifiers, DelayMS, DelayBefore and
            // ContinueOnError. Unlike Hover and HoverText, it includes KeyModifiers.
            builder.AddCustomAttributes(typeof(HoverImage), nameof(HoverImage.KeyModifiers), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverImageKeyModifiersDescription));
            builder.AddCustomAttributes(typeof(HoverImage), nameof(HoverImage.DelayMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverImageDelayMSDescription));
            builder.AddCustomAttributes(typeof(HoverImage), nameof(HoverImage.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverImageDelayBeforeDescription));
            builder.AddCustomAttributes(typeof(HoverImage), nameof(HoverImage.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HoverImageContinueOnErrorDescription));

            //FindImageMatches
            builder.AddCustomAttributes(typeof(FindImageMatches), nameof(FindImageMatches.Matches), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.FindImageMatchesMatchesDescription));
            // FindImageMatches describes Matches and ContinueOnError; ImageFound, just below, gets
            // only Found.
            builder.AddCustomAttributes(typeof(FindImageMatches), nameof(FindImageMatches.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.FindImageMatchesContinueOnErrorDescription));

            //ImageFound
            builder.AddCustomAttributes(typeof(ImageFound), nameof(ImageFound.Found), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ImageFoundFoundDescription));

            //WaitImage
            builder.AddCustomAttributes(typeof(WaitImageAppear), nameof(WaitImageAppear.FoundElement), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WaitImageAppearFoundElementDescription));
            // WaitImageAppear describes FoundElement and ContinueOnError, while WaitImageVanish
            // gets only ContinueOnError.
            builder.AddCustomAttributes(typeof(WaitImageAppear), nameof(WaitImageAppear.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WaitImageAppearContinueOnErrorDescription));
            builder.AddCustomAttributes(typeof(WaitImageVanish), nameof(WaitImageVanish.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WaitImageVanishContinueOnErrorDescription));

            //OnImage
            builder.AddCustomAttributes(typeof(OnImageAppear), nameof(OnImageAppear.FoundElement), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OnImageAppearFoundElementDescription));
            // OnImageAppear describes FoundElement, ContinueOnError and RepeatForever;
            // OnImageVanish, just after, has no FoundElement entry.
            builder.AddCustomAttributes(typeof(OnImageAppear), nameof(OnImageAppear.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OnImageAppearContinueOnErrorDescription));
            builder.AddCustomAttributes(typeof(OnImageAppear), nameof(OnImageAppear.RepeatForever), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OnImageAppearRepeatForeverDescription));
            builder.AddCustomAttributes(typeof(OnImageVanish), nameof(OnImageVanish.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OnImageVanishContinueOnErrorDescription));
            builder.AddCustomAttributes(typeof(OnImageVanish), nameof(OnImageVanish.RepeatForever), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OnImageVanishRepeatForeverDescription));

            //LoadImage
            builder.AddCustomAttributes(typeof(LoadImage), nameof(LoadImage.FileName), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.LoadImageFileNameDescription));
            // LoadImage and SaveImage describe the same three member names under separate prefixed
            // keys, so their texts can differ.
            builder.AddCustomAttributes(typeof(LoadImage), nameof(LoadImage.Image), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.LoadImageImageDescription));
            builder.AddCustomAttributes(typeof(LoadImage), nameof(LoadImage.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.LoadImageContinueOnErrorDescription));

            //SaveImage
            builder.AddCustomAttributes(typeof(SaveImage), nameof(SaveImage.FileName), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SaveImageFileNameDescription));
            // SaveImage mirrors LoadImage with FileName, Image and ContinueOnError.
            builder.AddCustomAttributes(typeof(SaveImage), nameof(SaveImage.Image), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SaveImageImageDescription));
            builder.AddCustomAttributes(typeof(SaveImage), nameof(SaveImage.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SaveImageContinueOnErrorDescription));

            // BrowserScope
            builder.AddCustomAttributes(typeof(BrowserScope), nameof(BrowserScope.Selector), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.BrowserScopeSelectorDescription));
            // BrowserScope describes Selector, BrowserType, SearchScope, Browser, TimeoutMS,
            // UiBrowser and ContinueOnError. WindowScope below follows a parallel layout with
            // Window and ApplicationWindow.
            builder.AddCustomAttributes(typeof(BrowserScope), nameof(BrowserScope.BrowserType), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.BrowserScopeBrowserTypeDescription));
            builder.AddCustomAttributes(typeof(BrowserScope), nameof(BrowserScope.SearchScope), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.BrowserScopeSearchScopeDescription));
            builder.AddCustomAttributes(typeof(BrowserScope), nameof(BrowserScope.Browser), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.BrowserScopeBrowserDescription));
            builder.AddCustomAttributes(typeof(BrowserScope), nameof(BrowserScope.TimeoutMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.BrowserScopeTimeoutMSDescription));
            // Browser and UiBrowser are separate members with separate keys; OpenBrowser likewise
            // gets a UiBrowser description of its own.
            builder.AddCustomAttributes(typeof(BrowserScope), nameof(BrowserScope.UiBrowser), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.BrowserScopeUiBrowserDescription));
            builder.AddCustomAttributes(typeof(BrowserScope), nameof(BrowserScope.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.BrowserScopeContinueOnErrorDescription));

            // CloseTab
            builder.AddCustomAttributes(typeof(CloseTab), nameof(CloseTab.Browser), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CloseTabBrowserDescription));
            // CloseTab, GoBack, GoForward, GoHome and RefreshBrowser each describe just Browser
            // and ContinueOnError, each under its own prefixed keys.
            builder.AddCustomAttributes(typeof(CloseTab), nameof(CloseTab.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CloseTabContinueOnErrorDescription));

            // ExtractData
            builder.AddCustomAttributes(typeof(ExtractData), nameof(ExtractData.ExtractMetadata), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExtractDataExtractMetadataDescription));
            // ExtractData gets eight member texts, including ExtractMetadata, MaxNumberOfResults
            // and DataTable.
            builder.AddCustomAttributes(typeof(ExtractData), nameof(ExtractData.MaxNumberOfResults), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExtractDataMaxNumberOfResultsDescription));
            builder.AddCustomAttributes(typeof(ExtractData), nameof(ExtractData.DataTable), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExtractDataDataTableDescription));
            builder.AddCustomAttributes(typeof(ExtractData), nameof(ExtractData.SendWindowMessages), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExtractDataSendWindowMessagesDescription));
            builder.AddCustomAttributes(typeof(ExtractData), nameof(ExtractData.SimulateClick), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExtractDataSimulateClickDescription));
            // NextLinkSelector and DelayBetweenPagesMS are described only on ExtractData in this
            // method.
            builder.AddCustomAttributes(typeof(ExtractData), nameof(ExtractData.NextLinkSelector), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExtractDataNextLinkSelectorDescription));
            builder.AddCustomAttributes(typeof(ExtractData), nameof(ExtractData.DelayBetweenPagesMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExtractDataDelayBetweenPagesMSDescription));
            builder.AddCustomAttributes(typeof(ExtractData), nameof(ExtractData.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExtractDataContinueOnErrorDescription));

            // GoBack
            builder.AddCustomAttributes(typeof(GoBack), nameof(GoBack.Browser), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoBackBrowserDescription));
            // GoBack follows the two-member browser pattern; GoForward and GoHome below repeat it
            // under their own keys.
            builder.AddCustomAttributes(typeof(GoBack), nameof(GoBack.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoBackContinueOnErrorDescription));

            // GoForward
            builder.AddCustomAttributes(typeof(GoForward), nameof(GoForward.Browser), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoForwardBrowserDescription));
            builder.AddCustomAttributes(typeof(GoForward), nameof(GoForward.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoForwardContinueOnErrorDescription));

            // GoHome
            builder.AddCustomAttributes(typeof(GoHome), nameof(GoHome.Browser), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoHomeBrowserDescription));
            builder.AddCustomAttributes(typeof(GoHome), nameof(GoHome.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GoHomeContinueOnErrorDescription));

            // InjectJsScript
            builder.AddCustomAttributes(typeof(InjectJsScript), nameof(InjectJsScript.ScriptCode), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.InjectJsScriptScriptCodeDescription));
            // InjectJsScript describes ScriptCode, InputParameter, ScriptOutput and
            // ContinueOnError from the Design resources, plus ExecutionWorld from the
            // UIAutomationNext resources.
            builder.AddCustomAttributes(typeof(InjectJsScript), nameof(InjectJsScript.InputParameter), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.InjectJsScriptInputParameterDescription));
            builder.AddCustomAttributes(typeof(InjectJsScript), nameof(InjectJsScript.ScriptOutput), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.InjectJsScriptScriptOutputDescription));
            builder.AddCustomAttributes(typeof(InjectJsScript), nameof(InjectJsScript.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.InjectJsScriptContinueOnErrorDescription));
            // The key is PropertyExecutionWorldDescription in the UiPath_UIAutomationNext class.
            // The last entry in this method uses a key of the same name from the Design resource
            // class, so the two ExecutionWorld texts come from different resources and can differ.
            builder.AddCustomAttributes(typeof(InjectJsScript), nameof(InjectJsScript.ExecutionWorld), new DescriptionAttribute(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.PropertyExecutionWorldDescription));

            // InvokeActiveX
            builder.AddCustomAttributes(typeof(InvokeActiveX), nameof(InvokeActiveX.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.InvokeActiveXContinueOnErrorDescription));
            // InvokeActiveX and InjectDotNetCode both describe Result and Arguments, each with its
            // own keys.
            builder.AddCustomAttributes(typeof(InvokeActiveX), nameof(InvokeActiveX.Result), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.InvokeActiveXResultDescription));
            builder.AddCustomAttributes(typeof(InvokeActiveX), nameof(InvokeActiveX.Arguments), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.InvokeActiveXArgumentsDescription));

            // InjectDotNetCode
            {
                // These braces form a plain grouping block, like the SAP one, and affect nothing
                // but layout.
                builder.AddCustomAttributes(typeof(InjectDotNetCode), nameof(InjectDotNetCode.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.InjectDotNetCodeContinueOnErrorDescription));
                builder.AddCustomAttributes(typeof(InjectDotNetCode), nameof(InjectDotNetCode.Result), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.InjectDotNetCodeResultDescription));
                builder.AddCustomAttributes(typeof(InjectDotNetCode), nameof(InjectDotNetCode.Arguments), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.InjectDotNetCodeArgumentsDescription));
                builder.AddCustomAttributes(typeof(InjectDotNetCode), nameof(InjectDotNetCode.AssemblyPath), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.InjectDotNetCodeAssemblyPathDescription));
                // The key for TypeName is InjectDotNetTypeNameDescription, which lacks the Code
                // found in the other InjectDotNetCode keys.
                builder.AddCustomAttributes(typeof(InjectDotNetCode), nameof(InjectDotNetCode.TypeName), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.InjectDotNetTypeNameDescription));
                builder.AddCustomAttributes(typeof(InjectDotNetCode), nameof(InjectDotNetCode.MethodName), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.InjectDotNetCodeMethodNameDescription));
            }

            // NavigateTo
            builder.AddCustomAttributes(typeof(NavigateTo), nameof(NavigateTo.Url), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.NavigateToUrlDescription));
            // NavigateTo describes Url, Browser and ContinueOnError; OpenBrowser below also
            // describes a Url member with its own key.
            builder.AddCustomAttributes(typeof(NavigateTo), nameof(NavigateTo.Browser), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.NavigateToBrowserDescription));
            builder.AddCustomAttributes(typeof(NavigateTo), nameof(NavigateTo.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.NavigateToContinueOnErrorDescription));

            // OpenBrowser
            builder.AddCustomAttributes(typeof(OpenBrowser), nameof(OpenBrowser.Url), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OpenBrowserUrlDescription));
            // OpenBrowser gets eleven member texts; the last three use irregular key names or the
            // UIAutomationNext resource class.
            builder.AddCustomAttributes(typeof(OpenBrowser), nameof(OpenBrowser.Private), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OpenBrowserPrivateDescription));
            builder.AddCustomAttributes(typeof(OpenBrowser), nameof(OpenBrowser.NewSession), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OpenBrowserNewSessionDescription));
            builder.AddCustomAttributes(typeof(OpenBrowser), nameof(OpenBrowser.Hidden), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OpenBrowserHiddenDescription));
            builder.AddCustomAttributes(typeof(OpenBrowser), nameof(OpenBrowser.BrowserType), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OpenBrowserBrowserTypeDescription));
            builder.AddCustomAttributes(typeof(OpenBrowser), nameof(OpenBrowser.CommunicationMethod), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OpenBrowserCommunicationMethodDescription));
            builder.AddCustomAttributes(typeof(OpenBrowser), nameof(OpenBrowser.UiBrowser), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OpenBrowserUiBrowserDescription));
            builder.AddCustomAttributes(typeof(OpenBrowser), nameof(OpenBrowser.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OpenBrowserContinueOnErrorDescription));
            // The keys OpenBrowserUserDataFolderMode and OpenBrowserUserDataFolder carry no
            // Description suffix. The second maps to the member UserDataFolderPath, so the key
            // name and member name differ.
            builder.AddCustomAttributes(typeof(OpenBrowser), nameof(OpenBrowser.UserDataFolderMode), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OpenBrowserUserDataFolderMode));
            builder.AddCustomAttributes(typeof(OpenBrowser), nameof(OpenBrowser.UserDataFolderPath), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OpenBrowserUserDataFolder));
            // AutomaticallyDownloadWebDriver takes its text from the UIAutomationNext resources,
            // which is why the full namespace path is written out.
            builder.AddCustomAttributes(typeof(OpenBrowser), nameof(OpenBrowser.AutomaticallyDownloadWebDriver), new DescriptionAttribute(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.PropertyDownloadWebDriverDescription));

            // RefreshBrowser
            builder.AddCustomAttributes(typeof(RefreshBrowser), nameof(RefreshBrowser.Browser), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.RefreshBrowserBrowserDescription));
            // RefreshBrowser repeats the Browser plus ContinueOnError pattern.
            builder.AddCustomAttributes(typeof(RefreshBrowser), nameof(RefreshBrowser.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.RefreshBrowserContinueOnErrorDescription));

            // SetWebAttribute
            builder.AddCustomAttributes(typeof(SetWebAttribute), nameof(SetWebAttribute.Attribute), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetWebAttributeAttributeDescription));
            // SetWebAttribute describes Attribute, Value, DelayBefore, DelayAfter and
            // ContinueOnError, matching the SelectItem-style delay pair.
            builder.AddCustomAttributes(typeof(SetWebAttribute), nameof(SetWebAttribute.Value), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetWebAttributeValueDescription));
            builder.AddCustomAttributes(typeof(SetWebAttribute), nameof(SetWebAttribute.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetWebAttributeDelayBeforeDescription));
            builder.AddCustomAttributes(typeof(SetWebAttribute), nameof(SetWebAttribute.DelayAfter), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetWebAttributeDelayAfterDescription));
            builder.AddCustomAttributes(typeof(SetWebAttribute), nameof(SetWebAttribute.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetWebAttributeContinueOnErrorDescription));

            // WindowScope
            builder.AddCustomAttributes(typeof(WindowScope), nameof(WindowScope.Selector), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WindowScopeSelectorDescription));
            // WindowScope describes Selector, SearchScope, Window, TimeoutMS, ApplicationWindow
            // and ContinueOnError.
            builder.AddCustomAttributes(typeof(WindowScope), nameof(WindowScope.SearchScope), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WindowScopeSearchScopeDescription));
            builder.AddCustomAttributes(typeof(WindowScope), nameof(WindowScope.Window), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WindowScopeWindowDescription));
            builder.AddCustomAttributes(typeof(WindowScope), nameof(WindowScope.TimeoutMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WindowScopeTimeoutMSDescription));
            builder.AddCustomAttributes(typeof(WindowScope), nameof(WindowScope.ApplicationWindow), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WindowScopeApplicationWindowDescription));
            builder.AddCustomAttributes(typeof(WindowScope), nameof(WindowScope.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WindowScopeContinueOnErrorDescription));

            // CloseWindow
            builder.AddCustomAttributes(typeof(CloseWindow), nameof(CloseWindow.UseWindow), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CloseWindowUseWindowDescription));
            // CloseWindow describes UseWindow, TimeoutMS, Selector, WaitForReady and
            // ContinueOnError rather than a Window member.
            builder.AddCustomAttributes(typeof(CloseWindow), nameof(CloseWindow.TimeoutMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CloseWindowTimeoutMSDescription));
            builder.AddCustomAttributes(typeof(CloseWindow), nameof(CloseWindow.Selector), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CloseWindowSelectorDescription));
            builder.AddCustomAttributes(typeof(CloseWindow), nameof(CloseWindow.WaitForReady), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CloseWindowWaitForReadyDescription));
            builder.AddCustomAttributes(typeof(CloseWindow), nameof(CloseWindow.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CloseWindowContinueOnErrorDescription));

            // GetActiveWindow
            builder.AddCustomAttributes(typeof(GetActiveWindow), nameof(GetActiveWindow.ApplicationWindow), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetActiveWindowApplicationWindowDescription));
            // GetActiveWindow describes ApplicationWindow and ContinueOnError.
            builder.AddCustomAttributes(typeof(GetActiveWindow), nameof(GetActiveWindow.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetActiveWindowContinueOnErrorDescription));

            // HideWindow
            builder.AddCustomAttributes(typeof(HideWindow), nameof(HideWindow.Window), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HideWindowWindowDescription));
            // HideWindow, MaximizeWindow, MinimizeWindow, RestoreWindow and ShowWindow each
            // describe Window and ContinueOnError under their own prefixed keys.
            builder.AddCustomAttributes(typeof(HideWindow), nameof(HideWindow.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HideWindowContinueOnErrorDescription));

            // MaximizeWindow
            builder.AddCustomAttributes(typeof(MaximizeWindow), nameof(MaximizeWindow.Window), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MaximizeWindowWindowDescription));
            builder.AddCustomAttributes(typeof(MaximizeWindow), nameof(MaximizeWindow.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MaximizeWindowContinueOnErrorDescription));

            // MinimizeWindow
            builder.AddCustomAttributes(typeof(MinimizeWindow), nameof(MinimizeWindow.Window), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MinimizeWindowWindowDescription));
            builder.AddCustomAttributes(typeof(MinimizeWindow), nameof(MinimizeWindow.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MinimizeWindowContinueOnErrorDescription));

            // MoveWindow
            builder.AddCustomAttributes(typeof(MoveWindow), nameof(MoveWindow.X), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MoveWindowXDescription));
            // MoveWindow adds X, Y, Width and Height to the Window and ContinueOnError pair.
            builder.AddCustomAttributes(typeof(MoveWindow), nameof(MoveWindow.Y), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MoveWindowYDescription));
            builder.AddCustomAttributes(typeof(MoveWindow), nameof(MoveWindow.Width), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MoveWindowWidthDescription));
            builder.AddCustomAttributes(typeof(MoveWindow), nameof(MoveWindow.Height), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MoveWindowHeightDescription));
            builder.AddCustomAttributes(typeof(MoveWindow), nameof(MoveWindow.Window), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MoveWindowWindowDescription));
            builder.AddCustomAttributes(typeof(MoveWindow), nameof(MoveWindow.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MoveWindowContinueOnErrorDescription));

            // RestoreWindow
            builder.AddCustomAttributes(typeof(RestoreWindow), nameof(RestoreWindow.Window), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.RestoreWindowWindowDescription));
            builder.AddCustomAttributes(typeof(RestoreWindow), nameof(RestoreWindow.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.RestoreWindowContinueOnErrorDescription));

            // ShowWindow
            builder.AddCustomAttributes(typeof(ShowWindow), nameof(ShowWindow.Window), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ShowWindowWindowDescription));
            builder.AddCustomAttributes(typeof(ShowWindow), nameof(ShowWindow.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ShowWindowContinueOnErrorDescription));

            //GenericTriggers
            builder.AddCustomAttributes(typeof(ClickTriggerV2), nameof(ClickTriggerV2.IncludeChildren), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTriggerIncludeChildrenDescription));
            // ClickTriggerV2 describes IncludeChildren, MouseButton, ClippingRegion, Selector,
            // TriggerMode and KeyModifiers, all with the first-generation ClickTrigger keys.
            // Rewording one changes both ClickTrigger and ClickTriggerV2.
            builder.AddCustomAttributes(typeof(ClickTriggerV2), nameof(ClickTriggerV2.MouseButton), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTriggerMouseButtonDescription));
            builder.AddCustomAttributes(typeof(ClickTriggerV2), nameof(ClickTriggerV2.ClippingRegion), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTriggerClippingRegionDescription));
            builder.AddCustomAttributes(typeof(ClickTriggerV2), nameof(ClickTriggerV2.Selector), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTriggerSelectorDescription));
            builder.AddCustomAttributes(typeof(ClickTriggerV2), nameof(ClickTriggerV2.TriggerMode), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTriggerTriggerModeDescription));
            builder.AddCustomAttributes(typeof(ClickTriggerV2), nameof(ClickTriggerV2.KeyModifiers), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTriggerKeyModifiersDescription));
            // KeyPressTriggerV2 reuses the KeyPressTrigger keys for Key, IncludeChildren,
            // Selector, TriggerMode and KeyModifiers.
            builder.AddCustomAttributes(typeof(KeyPressTriggerV2), nameof(KeyPressTriggerV2.Key), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.KeyPressTriggerKeyDescription));
            builder.AddCustomAttributes(typeof(KeyPressTriggerV2), nameof(KeyPressTriggerV2.IncludeChildren), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.KeyPressTriggerIncludeChildrenDescription));
            builder.AddCustomAttributes(typeof(KeyPressTriggerV2), nameof(KeyPressTriggerV2.Selector), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.KeyPressTriggerSelectorDescription));
            builder.AddCustomAttributes(typeof(KeyPressTriggerV2), nameof(KeyPressTriggerV2.TriggerMode), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.KeyPressTriggerTriggerModeDescription));
            builder.AddCustomAttributes(typeof(KeyPressTriggerV2), nameof(KeyPressTriggerV2.KeyModifiers), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.KeyPressTriggerKeyModifiersDescription));
            // The Selector of ElementStateChangeTrigger, and of ElementAttributeChangeTrigger
            // below, is described with ClickTriggerSelectorDescription. That single string thus
            // serves four trigger types.
            builder.AddCustomAttributes(typeof(ElementStateChangeTrigger), nameof(ElementStateChangeTrigger.Selector), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTriggerSelectorDescription));
            builder.AddCustomAttributes(typeof(ElementStateChangeTrigger), nameof(ElementStateChangeTrigger.ElementStateChangeType), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ElementStateChangeTypeDescription));
            builder.AddCustomAttributes(typeof(ElementStateChangeTrigger), nameof(ElementStateChangeTrigger.VisibilityType), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ElementVisibilityTypeDescription));
            // ElementAttributeChangeTrigger shares ElementVisibilityTypeDescription with
            // ElementStateChangeTrigger and adds AttributeName under an unprefixed key.
            builder.AddCustomAttributes(typeof(ElementAttributeChangeTrigger), nameof(ElementAttributeChangeTrigger.Selector), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTriggerSelectorDescription));
            builder.AddCustomAttributes(typeof(ElementAttributeChangeTrigger), nameof(ElementAttributeChangeTrigger.AttributeName), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.AttributeNameDescription));
            builder.AddCustomAttributes(typeof(ElementAttributeChangeTrigger), nameof(ElementAttributeChangeTrigger.VisibilityType), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ElementVisibilityTypeDescription));

            //triggers
            builder.AddCustomAttributes(typeof(MonitorEvents), nameof(MonitorEvents.RepeatForever), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MonitorEventsRepeatForeverDescription));
            // MonitorEvents describes RepeatForever and ContinueOnError.
            builder.AddCustomAttributes(typeof(MonitorEvents), nameof(MonitorEvents.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MonitorEventsContinueOnErrorDescription));

            //UIAutomation
            builder.AddCustomAttributes(typeof(MouseTrigger), nameof(MouseTrigger.MouseButton), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MouseTriggerMouseButtonDescription));
            // MouseTrigger describes MouseButton, EventMode and KeyModifiers. MouseTriggerV2 later
            // reuses the MouseButton and KeyModifiers keys but gets no EventMode entry.
            builder.AddCustomAttributes(typeof(MouseTrigger), nameof(MouseTrigger.EventMode), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MouseTriggerEventModeDescription));
            builder.AddCustomAttributes(typeof(MouseTrigger), nameof(MouseTrigger.KeyModifiers), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MouseTriggerKeyModifiersDescription));
            // KeyPressTrigger describes EventType and BlockEvent in addition to the members it
            // shares with KeyPressTriggerV2.
            builder.AddCustomAttributes(typeof(KeyPressTrigger), nameof(KeyPressTrigger.Key), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.KeyPressTriggerKeyDescription));
            builder.AddCustomAttributes(typeof(KeyPressTrigger), nameof(KeyPressTrigger.IncludeChildren), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.KeyPressTriggerIncludeChildrenDescription));
            builder.AddCustomAttributes(typeof(KeyPressTrigger), nameof(KeyPressTrigger.Selector), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.KeyPressTriggerSelectorDescription));
            builder.AddCustomAttributes(typeof(KeyPressTrigger), nameof(KeyPressTrigger.EventType), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.KeyPressTriggerEventTypeDescription));
            builder.AddCustomAttributes(typeof(KeyPressTrigger), nameof(KeyPressTrigger.BlockEvent), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.KeyPressTriggerBlockEventDescription));
            builder.AddCustomAttributes(typeof(KeyPressTrigger), nameof(KeyPressTrigger.TriggerMode), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.KeyPressTriggerTriggerModeDescription));
            builder.AddCustomAttributes(typeof(KeyPressTrigger), nameof(KeyPressTrigger.KeyModifiers), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.KeyPressTriggerKeyModifiersDescription));
            // ClickTrigger describes eight members, EventType and BlockEvent among them;
            // ClickTriggerV2 reuses six of these keys.
            builder.AddCustomAttributes(typeof(ClickTrigger), nameof(ClickTrigger.IncludeChildren), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTriggerIncludeChildrenDescription));
            builder.AddCustomAttributes(typeof(ClickTrigger), nameof(ClickTrigger.MouseButton), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTriggerMouseButtonDescription));
            builder.AddCustomAttributes(typeof(ClickTrigger), nameof(ClickTrigger.ClippingRegion), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTriggerClippingRegionDescription));
            builder.AddCustomAttributes(typeof(ClickTrigger), nameof(ClickTrigger.Selector), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTriggerSelectorDescription));
            builder.AddCustomAttributes(typeof(ClickTrigger), nameof(ClickTrigger.EventType), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTriggerEventTypeDescription));
            builder.AddCustomAttributes(typeof(ClickTrigger), nameof(ClickTrigger.BlockEvent), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTriggerBlockEventDescription));
            builder.AddCustomAttributes(typeof(ClickTrigger), nameof(ClickTrigger.TriggerMode), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTriggerTriggerModeDescription));
            builder.AddCustomAttributes(typeof(ClickTrigger), nameof(ClickTrigger.KeyModifiers), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickTriggerKeyModifiersDescription));
            // ClickImageTrigger describes the ClickTrigger members except IncludeChildren, under
            // ClickImageTrigger-prefixed keys that ClickImageTriggerV2 reuses.
            builder.AddCustomAttributes(typeof(ClickImageTrigger), nameof(ClickImageTrigger.MouseButton), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageTriggerMouseButtonDescription));
            builder.AddCustomAttributes(typeof(ClickImageTrigger), nameof(ClickImageTrigger.ClippingRegion), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageTriggerClippingRegionDescription));
            builder.AddCustomAttributes(typeof(ClickImageTrigger), nameof(ClickImageTrigger.Selector), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageTriggerSelectorDescription));
            builder.AddCustomAttributes(typeof(ClickImageTrigger), nameof(ClickImageTrigger.EventType), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageTriggerEventTypeDescription));
            builder.AddCustomAttributes(typeof(ClickImageTrigger), nameof(ClickImageTrigger.BlockEvent), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageTriggerBlockEventDescription));
            builder.AddCustomAttributes(typeof(ClickImageTrigger), nameof(ClickImageTrigger.TriggerMode), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageTriggerTriggerModeDescription));
            builder.AddCustomAttributes(typeof(ClickImageTrigger), nameof(ClickImageTrigger.KeyModifiers), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageTriggerKeyModifiersDescription));
            // HotkeyTrigger describes Key, EventMode, KeyModifiers and UseWindowsHotKey;
            // HotkeyTriggerV2 reuses three of these keys, all but EventMode.
            builder.AddCustomAttributes(typeof(HotkeyTrigger), nameof(HotkeyTrigger.Key), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HotkeyTriggerKeyDescription));
            builder.AddCustomAttributes(typeof(HotkeyTrigger), nameof(HotkeyTrigger.EventMode), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HotkeyTriggerEventModeDescription));
            builder.AddCustomAttributes(typeof(HotkeyTrigger), nameof(HotkeyTrigger.KeyModifiers), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HotkeyTriggerKeyModifiersDescription));
            builder.AddCustomAttributes(typeof(HotkeyTrigger), nameof(HotkeyTrigger.UseWindowsHotKey), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HotkeyTriggerUseWindowsHotKeyDescription));
            // SystemTrigger describes TriggerInput and EventMode.
            builder.AddCustomAttributes(typeof(SystemTrigger), nameof(SystemTrigger.TriggerInput), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SystemTriggerTriggerInputDescription));
            builder.AddCustomAttributes(typeof(SystemTrigger), nameof(SystemTrigger.EventMode), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SystemTriggerEventModeDescription));
            // GetSourceElement describes UiElement; GetSourceElementV2 reuses the same key and
            // adds EventInfo.
            builder.AddCustomAttributes(typeof(GetSourceElement), nameof(GetSourceElement.UiElement), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetSourceElementUiElementDescription));

            //UIAutomation
            builder.AddCustomAttributes(typeof(ClickImageTriggerV2), nameof(ClickImageTriggerV2.MouseButton), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageTriggerMouseButtonDescription));
            // ClickImageTriggerV2 reuses the ClickImageTrigger keys for MouseButton,
            // ClippingRegion, Selector, TriggerMode and KeyModifiers.
            builder.AddCustomAttributes(typeof(ClickImageTriggerV2), nameof(ClickImageTriggerV2.ClippingRegion), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageTriggerClippingRegionDescription));
            builder.AddCustomAttributes(typeof(ClickImageTriggerV2), nameof(ClickImageTriggerV2.Selector), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageTriggerSelectorDescription));
            builder.AddCustomAttributes(typeof(ClickImageTriggerV2), nameof(ClickImageTriggerV2.TriggerMode), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageTriggerTriggerModeDescription));
            builder.AddCustomAttributes(typeof(ClickImageTriggerV2), nameof(ClickImageTriggerV2.KeyModifiers), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickImageTriggerKeyModifiersDescription));
            // SystemTriggerV2 describes only TriggerInput, with the SystemTrigger key.
            builder.AddCustomAttributes(typeof(SystemTriggerV2), nameof(SystemTriggerV2.TriggerInput), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SystemTriggerTriggerInputDescription));
            // HotkeyTriggerV2 describes Key, KeyModifiers and UseWindowsHotKey with the
            // HotkeyTrigger keys.
            builder.AddCustomAttributes(typeof(HotkeyTriggerV2), nameof(HotkeyTriggerV2.Key), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HotkeyTriggerKeyDescription));
            builder.AddCustomAttributes(typeof(HotkeyTriggerV2), nameof(HotkeyTriggerV2.KeyModifiers), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HotkeyTriggerKeyModifiersDescription));
            builder.AddCustomAttributes(typeof(HotkeyTriggerV2), nameof(HotkeyTriggerV2.UseWindowsHotKey), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.HotkeyTriggerUseWindowsHotKeyDescription));
            // MouseTriggerV2 describes MouseButton and KeyModifiers with the MouseTrigger keys.
            builder.AddCustomAttributes(typeof(MouseTriggerV2), nameof(MouseTriggerV2.MouseButton), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MouseTriggerMouseButtonDescription));
            builder.AddCustomAttributes(typeof(MouseTriggerV2), nameof(MouseTriggerV2.KeyModifiers), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MouseTriggerKeyModifiersDescription));
            // The summary was registered on UseForegroundScopeFactory, while these member texts go
            // on UseForegroundScope itself.
            builder.AddCustomAttributes(typeof(UseForegroundScope), nameof(UseForegroundScope.WaitForeground), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.WaitForegroundDescription));
            // ContinueOnErrorDescription is an unprefixed key, distinct from the many
            // type-prefixed ContinueOnError keys in this method.
            builder.AddCustomAttributes(typeof(UseForegroundScope), nameof(UseForegroundScope.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ContinueOnErrorDescription));
            builder.AddCustomAttributes(typeof(GetSourceElementV2), nameof(GetSourceElementV2.UiElement), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetSourceElementUiElementDescription));
            // EventInfoDescription also serves ReplayUserEventV2.EventInfo just below.
            builder.AddCustomAttributes(typeof(GetSourceElementV2), nameof(GetSourceElementV2.EventInfo), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.EventInfoDescription));
            builder.AddCustomAttributes(typeof(ReplayUserEventV2), nameof(ReplayUserEventV2.EventInfo), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.EventInfoDescription));

            // Clipboard
            builder.AddCustomAttributes(typeof(GetFromClipboard), nameof(GetFromClipboard.Result), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetFromClipboardResultDescription));
            // GetFromClipboard describes Result, TimeoutMS and ContinueOnError; its summary sits
            // on GetFromClipboardFactory.
            builder.AddCustomAttributes(typeof(GetFromClipboard), nameof(GetFromClipboard.TimeoutMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetFromClipboardTimeoutMSDescription));
            builder.AddCustomAttributes(typeof(GetFromClipboard), nameof(GetFromClipboard.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetFromClipboardContinueOnErrorDescription));

            // SetToClipboard
            builder.AddCustomAttributes(typeof(SetToClipboard), nameof(SetToClipboard.Text), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetToClipboardTextDescription));
            // SetToClipboard describes Text and ContinueOnError and was registered directly at
            // type level too.
            builder.AddCustomAttributes(typeof(SetToClipboard), nameof(SetToClipboard.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SetToClipboardContinueOnErrorDescription));

            // CopySelectedText
            builder.AddCustomAttributes(typeof(CopySelectedText), nameof(CopySelectedText.SendWindowMessages), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CopySelectedTextSendWindowMessagesDescription));
            // CopySelectedText describes SendWindowMessages, Result, TimeoutMS and
            // ContinueOnError.
            builder.AddCustomAttributes(typeof(CopySelectedText), nameof(CopySelectedText.Result), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CopySelectedTextResultDescription));
            builder.AddCustomAttributes(typeof(CopySelectedText), nameof(CopySelectedText.TimeoutMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CopySelectedTextTimeoutMSDescription));
            builder.AddCustomAttributes(typeof(CopySelectedText), nameof(CopySelectedText.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CopySelectedTextContinueOnErrorDescription));

            // CloseApplication
            builder.AddCustomAttributes(typeof(CloseApplication), nameof(CloseApplication.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CloseApplicationContinueOnErrorDescription));

            // OpenApplication
            builder.AddCustomAttributes(typeof(OpenApplication), nameof(OpenApplication.Selector), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OpenApplicationSelectorDescription));
            // OpenApplication describes Selector, FileName, Arguments, TimeoutMS,
            // ApplicationWindow, WorkingDirectory and ContinueOnError.
            builder.AddCustomAttributes(typeof(OpenApplication), nameof(OpenApplication.FileName), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OpenApplicationFileNameDescription));
            builder.AddCustomAttributes(typeof(OpenApplication), nameof(OpenApplication.Arguments), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OpenApplicationArgumentsDescription));
            builder.AddCustomAttributes(typeof(OpenApplication), nameof(OpenApplication.TimeoutMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OpenApplicationTimeoutMSDescription));
            builder.AddCustomAttributes(typeof(OpenApplication), nameof(OpenApplication.ApplicationWindow), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OpenApplicationApplicationWindowDescription));
            builder.AddCustomAttributes(typeof(OpenApplication), nameof(OpenApplication.WorkingDirectory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OpenApplicationWorkingDirectoryDescription));
            builder.AddCustomAttributes(typeof(OpenApplication), nameof(OpenApplication.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OpenApplicationContinueOnErrorDescription));

            // StartProcess
            builder.AddCustomAttributes(typeof(StartProcess), nameof(StartProcess.FileName), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.StartProcessFileNameDescription));
            // StartProcess describes FileName, Arguments, WorkingDirectory, StartType, Timeout and
            // ContinueOnError. The StartType key is StartProcessTypeDescription, not a name built
            // from the member.
            builder.AddCustomAttributes(typeof(StartProcess), nameof(StartProcess.Arguments), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.StartProcessArgumentsDescription));
            builder.AddCustomAttributes(typeof(StartProcess), nameof(StartProcess.WorkingDirectory), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.StartProcessWorkingDirectoryDescription));
            builder.AddCustomAttributes(typeof(StartProcess), nameof(StartProcess.StartType), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.StartProcessTypeDescription));
            builder.AddCustomAttributes(typeof(StartProcess), nameof(StartProcess.Timeout), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.StartProcessTimeoutDescription));
            builder.AddCustomAttributes(typeof(StartProcess), nameof(StartProcess.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.StartProcessContinueOnErrorDescription));

            // GetPassword
            builder.AddCustomAttributes(typeof(GetPassword), nameof(GetPassword.Password), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetPasswordPasswordDescription));
            // GetPassword describes Password and Result.
            builder.AddCustomAttributes(typeof(GetPassword), nameof(GetPassword.Result), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.GetPasswordResultDescription));

            // Callout
            builder.AddCustomAttributes(typeof(Callout), nameof(Callout.Title), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CalloutTitleDescription));
            // Callout describes Title, Content, Timer and ContinueOnError; its summary is on
            // CalloutFactory.
            builder.AddCustomAttributes(typeof(Callout), nameof(Callout.Content), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CalloutContentDescription));
            builder.AddCustomAttributes(typeof(Callout), nameof(Callout.Timer), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CalloutTimerDescription));
            builder.AddCustomAttributes(typeof(Callout), nameof(Callout.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CalloutContinueOnErrorDescription));

            // ExportUiTree
            builder.AddCustomAttributes(typeof(ExportUiTree), nameof(ExportUiTree.DestinationFile), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.DestinationFileDescription));
            // ExportUiTree describes nine members, all with unprefixed keys such as
            // DestinationFileDescription and FilterDescription. These generic names can collide in
            // meaning with any other use of the same keys.
            builder.AddCustomAttributes(typeof(ExportUiTree), nameof(ExportUiTree.Format), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExportFormatDescription));
            builder.AddCustomAttributes(typeof(ExportUiTree), nameof(ExportUiTree.IncludeScreenshots), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.IncludeScreenshotsDescription));
            builder.AddCustomAttributes(typeof(ExportUiTree), nameof(ExportUiTree.OperationTimeoutMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OperationTimeoutDescription));
            builder.AddCustomAttributes(typeof(ExportUiTree), nameof(ExportUiTree.UiFramework), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.UiFrameworkDescription));
            builder.AddCustomAttributes(typeof(ExportUiTree), nameof(ExportUiTree.Filter), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.FilterDescription));
            builder.AddCustomAttributes(typeof(ExportUiTree), nameof(ExportUiTree.Overwrite), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.OverwriteDescription));
            builder.AddCustomAttributes(typeof(ExportUiTree), nameof(ExportUiTree.ExportedString), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExportedStringDescription));
            builder.AddCustomAttributes(typeof(ExportUiTree), nameof(ExportUiTree.Priority), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.PriorityDescription));

            //Sap
            {
                #region ClickToolbarButton

                // The #region directives only mark foldable sections for editors and have no
                // effect on the compiled code. ClickToolbarButton borrows the SelectItem keys for
                // DelayBefore, DelayAfter and ContinueOnError and has its own key for Item.
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ClickToolbarButton), nameof(UiPath.Core.Activities.SAP.ClickToolbarButton.Item), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickToolbarButtonItemDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ClickToolbarButton), nameof(UiPath.Core.Activities.SAP.ClickToolbarButton.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemDelayBeforeDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ClickToolbarButton), nameof(UiPath.Core.Activities.SAP.ClickToolbarButton.DelayAfter), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemDelayAfterDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ClickToolbarButton), nameof(UiPath.Core.Activities.SAP.ClickToolbarButton.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemContinueOnErrorDescription));

                #endregion

                #region SelectMenuItem

                // SelectMenuItem describes its Item member with SelectMenuItemMenuDescription and
                // borrows the SelectItem delay and error keys.
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.SelectMenuItem), nameof(UiPath.Core.Activities.SAP.SelectMenuItem.Item), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectMenuItemMenuDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.SelectMenuItem), nameof(UiPath.Core.Activities.SAP.SelectMenuItem.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemDelayBeforeDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.SelectMenuItem), nameof(UiPath.Core.Activities.SAP.SelectMenuItem.DelayAfter), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemDelayAfterDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.SelectMenuItem), nameof(UiPath.Core.Activities.SAP.SelectMenuItem.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemContinueOnErrorDescription));

                #endregion

                #region ReadStatusbar

                // ReadStatusbar describes five message members with its own keys; its
                // ContinueOnError borrows the SelectItem key.
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ReadStatusbar), nameof(UiPath.Core.Activities.SAP.ReadStatusbar.MessageType), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ReadStatusbarMessageTypeDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ReadStatusbar), nameof(UiPath.Core.Activities.SAP.ReadStatusbar.MessageText), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ReadStatusbarMessageTextDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ReadStatusbar), nameof(UiPath.Core.Activities.SAP.ReadStatusbar.MessageData), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ReadStatusbarMessageDataDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ReadStatusbar), nameof(UiPath.Core.Activities.SAP.ReadStatusbar.MessageId), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ReadStatusbarMessageIdDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ReadStatusbar), nameof(UiPath.Core.Activities.SAP.ReadStatusbar.MessageNumber), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ReadStatusbarMessageNumberDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ReadStatusbar), nameof(UiPath.Core.Activities.SAP.ReadStatusbar.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemContinueOnErrorDescription));

                #endregion

                #region ExpandTree

                // ExpandTree describes Item with its own key and borrows the SelectItem delay and
                // error keys.
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandTree), nameof(UiPath.Core.Activities.SAP.ExpandTree.Item), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExpandTreeItemDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandTree), nameof(UiPath.Core.Activities.SAP.ExpandTree.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemDelayBeforeDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandTree), nameof(UiPath.Core.Activities.SAP.ExpandTree.DelayAfter), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemDelayAfterDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandTree), nameof(UiPath.Core.Activities.SAP.ExpandTree.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemContinueOnErrorDescription));

                #endregion

                #region ExpandALVTree

                // ExpandALVTree describes Path and a ContinueOnError that uses the SelectItem key.
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandALVTree), nameof(UiPath.Core.Activities.SAP.ExpandALVTree.Path), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExpandALVTreePathDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandALVTree), nameof(UiPath.Core.Activities.SAP.ExpandALVTree.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemContinueOnErrorDescription));

                #endregion

                #region ExpandALVHierarchicalTable

                // ExpandALVHierarchicalTable describes column names and values for levels 0 and 1,
                // plus FocusedColumn and UiElement. Each has its own key, and ContinueOnError
                // again borrows the SelectItem key.
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandALVHierarchicalTable), nameof(UiPath.Core.Activities.SAP.ExpandALVHierarchicalTable.ColumnNameLevel0), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExpandALVHierarchicalTableColumnNameLevel0Description));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandALVHierarchicalTable), nameof(UiPath.Core.Activities.SAP.ExpandALVHierarchicalTable.ColumnNameLevel1), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExpandALVHierarchicalTableColumnNameLevel1Description));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandALVHierarchicalTable), nameof(UiPath.Core.Activities.SAP.ExpandALVHierarchicalTable.ColumnValueLevel0), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExpandALVHierarchicalTableColumnValueLevel0Description));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandALVHierarchicalTable), nameof(UiPath.Core.Activities.SAP.ExpandALVHierarchicalTable.ColumnValueLevel1), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExpandALVHierarchicalTableColumnValueLevel1Description));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandALVHierarchicalTable), nameof(UiPath.Core.Activities.SAP.ExpandALVHierarchicalTable.FocusedColumn), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExpandALVHierarchicalTableFocusedColumnDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandALVHierarchicalTable), nameof(UiPath.Core.Activities.SAP.ExpandALVHierarchicalTable.UiElement), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ExpandALVHierarchicalTableUiElementDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ExpandALVHierarchicalTable), nameof(UiPath.Core.Activities.SAP.ExpandALVHierarchicalTable.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemContinueOnErrorDescription));

                #endregion

                #region ClickPictureOnScreen

                // ClickPictureOnScreen borrows the Click keys for ContinueOnError, DelayMS,
                // DelayBefore, ClickType, KeyModifiers and SendWindowMessages. Its texts therefore
                // follow every wording change made to Click.
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ClickPictureOnScreen), nameof(UiPath.Core.Activities.SAP.ClickPictureOnScreen.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickContinueOnErrorDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ClickPictureOnScreen), nameof(UiPath.Core.Activities.SAP.ClickPictureOnScreen.DelayMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickDelayMSDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ClickPictureOnScreen), nameof(UiPath.Core.Activities.SAP.ClickPictureOnScreen.DelayBefore), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickDelayBeforeDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ClickPictureOnScreen), nameof(UiPath.Core.Activities.SAP.ClickPictureOnScreen.ClickType), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickClickTypeDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ClickPictureOnScreen), nameof(UiPath.Core.Activities.SAP.ClickPictureOnScreen.KeyModifiers), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickKeyModifiersDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ClickPictureOnScreen), nameof(UiPath.Core.Activities.SAP.ClickPictureOnScreen.SendWindowMessages), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClickSendWindowMessagesDescription));
                // PictureOffsetX and PictureOffsetY have unprefixed keys of their own.
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ClickPictureOnScreen), nameof(UiPath.Core.Activities.SAP.ClickPictureOnScreen.PictureOffsetX), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.PictureOffsetXDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.ClickPictureOnScreen), nameof(UiPath.Core.Activities.SAP.ClickPictureOnScreen.PictureOffsetY), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.PictureOffsetYDescription));

                #endregion

                #region SelectDatesInCalendar

                // SelectDatesInCalendar describes SelectType with
                // SelectDatesInCalendarSelectDescription, then Date, StartDate, EndDate, Year and
                // Week, and borrows the SelectItem error key.
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.SelectDatesInCalendar), nameof(UiPath.Core.Activities.SAP.SelectDatesInCalendar.SelectType), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectDatesInCalendarSelectDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.SelectDatesInCalendar), nameof(UiPath.Core.Activities.SAP.SelectDatesInCalendar.Date), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectDatesInCalendarDateDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.SelectDatesInCalendar), nameof(UiPath.Core.Activities.SAP.SelectDatesInCalendar.StartDate), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectDatesInCalendarStartDateDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.SelectDatesInCalendar), nameof(UiPath.Core.Activities.SAP.SelectDatesInCalendar.EndDate), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectDatesInCalendarEndDateDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.SelectDatesInCalendar), nameof(UiPath.Core.Activities.SAP.SelectDatesInCalendar.Year), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectDatesInCalendarYearDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.SelectDatesInCalendar), nameof(UiPath.Core.Activities.SAP.SelectDatesInCalendar.Week), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectDatesInCalendarWeekDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.SelectDatesInCalendar), nameof(UiPath.Core.Activities.SAP.SelectDatesInCalendar.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemContinueOnErrorDescription));

                #endregion

                #region Logon

                // Logon describes SAPLogonPath with LogonFilePathDescription and ConnectionName
                // with LogonConnectionDescription, so none of these key names matches its member
                // name.
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.Logon), nameof(UiPath.Core.Activities.SAP.Logon.SAPLogonPath), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.LogonFilePathDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.Logon), nameof(UiPath.Core.Activities.SAP.Logon.ConnectionName), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.LogonConnectionDescription));
                // The Retries and DelayBetweenRetries keys, LogonRetries and LogonRetryDelay,
                // carry no Description suffix.
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.Logon), nameof(UiPath.Core.Activities.SAP.Logon.Retries), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.LogonRetries));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.Logon), nameof(UiPath.Core.Activities.SAP.Logon.DelayBetweenRetries), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.LogonRetryDelay));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.Logon), nameof(UiPath.Core.Activities.SAP.Logon.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemContinueOnErrorDescription));
                // Logon.Window uses SAPLoginWindowDescription, while Login.Window below uses
                // SAPSessionWindowDescription, so the same member name shows different texts on
                // the two types.
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.Logon), nameof(UiPath.Core.Activities.SAP.Logon.Window), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SAPLoginWindowDescription));

                #endregion

                #region Login

                // Login describes Username, Password, SecurePassword, Client, Language,
                // MultiLogonOptionToChoose, Timeout, IsSecure, ContinueOnError and Window, mostly
                // with unprefixed keys.
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.Login), nameof(UiPath.Core.Activities.SAP.Login.Username), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.UsernameDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.Login), nameof(UiPath.Core.Activities.SAP.Login.Password), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.PasswordDescription));
                // SecurePassword and IsSecure each get their own key, separate from Password.
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.Login), nameof(UiPath.Core.Activities.SAP.Login.SecurePassword), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SecurePasswordDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.Login), nameof(UiPath.Core.Activities.SAP.Login.Client), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ClientDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.Login), nameof(UiPath.Core.Activities.SAP.Login.Language), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.LanguageDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.Login), nameof(UiPath.Core.Activities.SAP.Login.MultiLogonOptionToChoose), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.MultiLogonOptionDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.Login), nameof(UiPath.Core.Activities.SAP.Login.Timeout), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.LoginTimeoutDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.Login), nameof(UiPath.Core.Activities.SAP.Login.IsSecure), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.IsSecureDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.Login), nameof(UiPath.Core.Activities.SAP.Login.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemContinueOnErrorDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.Login), nameof(UiPath.Core.Activities.SAP.Login.Window), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SAPSessionWindowDescription));

                #endregion

                #region CallTransaction

                // CallTransaction describes Transaction with TransactionCodeDescription and
                // borrows the SelectItem error key.
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.CallTransaction), nameof(UiPath.Core.Activities.SAP.CallTransaction.Transaction), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TransactionCodeDescription));
                builder.AddCustomAttributes(typeof(UiPath.Core.Activities.SAP.CallTransaction), nameof(UiPath.Core.Activities.SAP.CallTransaction.ContinueOnError), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SelectItemContinueOnErrorDescription));

                #endregion

                #region SapSessionTrigger

                // SapSessionTrigger describes only its Attributes member.
                builder.AddCustomAttributes(typeof(SapSessionTrigger), nameof(SapSessionTrigger.Attributes), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.SapSessionTriggerAttributesDescription));

                #endregion
            }

            // Core common
            builder.AddCustomAttributes(typeof(Target), nameof(Target.WaitForReady), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TargetWaitForReadyDescription));
            // Target is a common helper type, not an activity. Its WaitForReady, Selector,
            // TimeoutMS, Element and ClippingRegion descriptions apply wherever a Target
            // instance's properties are shown.
            builder.AddCustomAttributes(typeof(Target), nameof(Target.Selector), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TargetSelectorDescription));
            builder.AddCustomAttributes(typeof(Target), nameof(Target.TimeoutMS), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TargetTimeoutMSDescription));
            builder.AddCustomAttributes(typeof(Target), nameof(Target.Element), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TargetElementDescription));
            builder.AddCustomAttributes(typeof(Target), nameof(Target.ClippingRegion), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.TargetClippingRegionDescription));

            // Core common Target Anchor
            builder.AddCustomAttributes(typeof(ImageTarget), nameof(ImageTarget.Accuracy), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ImageTargetAccuracyDescription));
            // ImageTarget describes Accuracy and Image.
            builder.AddCustomAttributes(typeof(ImageTarget), nameof(ImageTarget.Image), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.ImageTargetImageDescription));

            // CursorPosition
            builder.AddCustomAttributes(typeof(CursorPosition), nameof(CursorPosition.OffsetX), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CursorPositionOffsetXDescription));
            // CursorPosition describes OffsetX, OffsetY and Position.
            builder.AddCustomAttributes(typeof(CursorPosition), nameof(CursorPosition.OffsetY), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CursorPositionOffsetYDescription));
            builder.AddCustomAttributes(typeof(CursorPosition), nameof(CursorPosition.Position), new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.CursorPositionPositionDescription));

            // The member name here is a string literal rather than nameof, so the compiler does
            // not check that NExecutionWorld has an ExecutionWorld member. A rename must be
            // mirrored in this string by hand.
            builder.AddCustomAttributes(typeof(NExecutionWorld), "ExecutionWorld", new DescriptionAttribute(Properties.UiPath_Core_Activities_Design.PropertyExecutionWorldDescription));
        }
    }
}
