/*
 * Registers the labels that the workflow designer shows for the UI automation, OCR, image,
 * browser, window, trigger, clipboard, application and SAP activities, and for a few of their
 * properties. The private helper writes every label into an AttributeTableBuilder that its caller
 * passes in. It never creates, reads back or publishes an attribute table itself. Each label
 * string is read from the Design.Properties.UiPath_Core_Activities_Design class while the helper
 * runs, so the text stored is whatever those properties return at that moment.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Activities.Presentation.Metadata;
using UiPath.Core.Activities.Design.Extensions;
using UiPath.Core.Activities.SAP;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Class containing all the designer metadata registrations for the app UiPath.Core.Activities.Design
    /// </summary>
    public partial class DesignerMetadata : UIAutomationNext.Activities.Design.DesignerMetadataCore, IRegisterMetadata
    {
        #region Helper Methods

        /// <summary>
        /// Every statement only adds to the builder and nothing is read back, so the order of calls
        /// matters only where two entries target the same type or member, as with
        /// GetEventInfo&lt;&gt; and the Result properties at the end. Registrations take two
        /// shapes: the AddActivityDisplayName extension with one or two type arguments, and direct
        /// AddCustomAttributes calls that attach a DisplayNameAttribute to a type or to a named
        /// member. Adding a new activity label means adding one matching line here with its
        /// resource string.
        /// </summary>
        private void AddDisplayNameAttribute(System.Activities.Presentation.Metadata.AttributeTableBuilder builder)
        {
            // The one-argument form passes only the activity type. It is used for activities like
            // BlockUserInput that have no factory type named beside them in this method.
            builder.AddActivityDisplayName<BlockUserInput>(Design.Properties.UiPath_Core_Activities_Design.BlockUserInputDisplayName);
            // The two-argument form passes the activity together with its factory type, and one
            // string serves the pair. Here UiElementExists is paired with UiElementExistsFactory,
            // so renaming either class means editing this line, because both generic arguments
            // must name existing types.
            builder.AddActivityDisplayName<UiElementExists, UiElementExistsFactory>(Design.Properties.UiPath_Core_Activities_Design.UiElementExistsDisplayName);
            builder.AddActivityDisplayName<WaitUiElementAppear, WaitUiElementAppearFactory>(Design.Properties.UiPath_Core_Activities_Design.WaitUiElementAppearDisplayName);
            builder.AddActivityDisplayName<WaitUiElementVanish, WaitUiElementVanishFactory>(Design.Properties.UiPath_Core_Activities_Design.WaitUiElementVanishDisplayName);
            builder.AddActivityDisplayName<OnUiElementAppear, OnUiElementAppearFactory>(Design.Properties.UiPath_Core_Activities_Design.OnUiElementAppearDisplayName);
            builder.AddActivityDisplayName<OnUiElementVanish, OnUiElementVanishFactory>(Design.Properties.UiPath_Core_Activities_Design.OnUiElementVanishDisplayName);
            builder.AddActivityDisplayName<FindRelative, FindRelativeFactory>(Design.Properties.UiPath_Core_Activities_Design.FindRelativeDisplayName);
            builder.AddActivityDisplayName<FindText, FindTextFactory>(Design.Properties.UiPath_Core_Activities_Design.FindTextDisplayName);
            builder.AddActivityDisplayName<TextExists, TextExistsFactory>(Design.Properties.UiPath_Core_Activities_Design.TextExistsDisplayName);
            // The image wait and find activities follow the same activity-plus-factory pattern,
            // each with a resource key named after the activity.
            builder.AddActivityDisplayName<WaitImageAppear, WaitImageAppearFactory>(Design.Properties.UiPath_Core_Activities_Design.WaitImageAppearDisplayName);
            builder.AddActivityDisplayName<ImageFound, ImageFoundFactory>(Design.Properties.UiPath_Core_Activities_Design.ImageFoundDisplayName);
            builder.AddActivityDisplayName<WaitImageVanish, WaitImageVanishFactory>(Design.Properties.UiPath_Core_Activities_Design.WaitImageVanishDisplayName);
            // The OCR action entries pair each activity with its WithBody factory, and their
            // resource keys are named after the factory rather than the activity. GetOCRText,
            // FindOCRText, ClickOCRText and HoverOCRText follow that pattern. The OCRTextExists
            // entry uses the activity-named OCRTextExistsDisplayName instead, so search by the
            // exact key when editing one of these labels.
            builder.AddActivityDisplayName<GetOCRText, GetOCRTextWithBodyFactory>(Design.Properties.UiPath_Core_Activities_Design.GetOCRTextWithBodyFactoryDisplayName);
            builder.AddActivityDisplayName<FindOCRText, FindOCRTextWithBodyFactory>(Design.Properties.UiPath_Core_Activities_Design.FindOCRTextWithBodyFactoryDisplayName);
            builder.AddActivityDisplayName<ClickOCRText, ClickOCRTextWithBodyFactory>(Design.Properties.UiPath_Core_Activities_Design.ClickOCRTextWithBodyFactoryDisplayName);
            builder.AddActivityDisplayName<OCRTextExists, OCRTextExistsWithBodyFactory>(Design.Properties.UiPath_Core_Activities_Design.OCRTextExistsDisplayName);
            builder.AddActivityDisplayName<HoverOCRText, HoverOCRTextWithBodyFactory>(Design.Properties.UiPath_Core_Activities_Design.HoverOCRTextWithBodyFactoryDisplayName);
            // Each of the four OCR engine activities, from MicrosoftOCR to
            // MicrosoftAzureComputerVisionOCR, gets its own factory pairing and its own string.
            builder.AddActivityDisplayName<MicrosoftOCR, MicrosoftOCRFactory>(Design.Properties.UiPath_Core_Activities_Design.MicrosoftOCRDisplayName);
            builder.AddActivityDisplayName<GoogleOCR, GoogleOCRFactory>(Design.Properties.UiPath_Core_Activities_Design.GoogleOCRDisplayName);
            builder.AddActivityDisplayName<GoogleCloudOCR, GoogleCloudOCRFactory>(Design.Properties.UiPath_Core_Activities_Design.GoogleCloudOCRDisplayName);
            builder.AddActivityDisplayName<MicrosoftAzureComputerVisionOCR, MicrosoftAzureComputerVisionOCRFactory>(Design.Properties.UiPath_Core_Activities_Design.MicrosoftAzureComputerVisionOCRDisplayName);
            builder.AddActivityDisplayName<ExtractData, ExtractDataFactory>(Design.Properties.UiPath_Core_Activities_Design.ExtractDataDisplayName);
            // These four double-click entries name no activity type. The DisplayNameAttribute is
            // attached straight to each WithBody factory type through the builder's own
            // AddCustomAttributes, bypassing the AddActivityDisplayName extension. The attribute
            // keeps the string passed to its constructor, so the label is fixed when this line
            // runs.
            builder.AddCustomAttributes(typeof(DoubleClickOCRTextWithBodyFactory), new DisplayNameAttribute(Design.Properties.UiPath_Core_Activities_Design.DoubleClickOCRTextWithBodyFactoryDisplayName));
            builder.AddCustomAttributes(typeof(DoubleClickWithBodyFactory), new DisplayNameAttribute(Design.Properties.UiPath_Core_Activities_Design.DoubleClickWithBodyFactoryDisplayName));
            builder.AddCustomAttributes(typeof(DoubleClickImageWithBodyFactory), new DisplayNameAttribute(Design.Properties.UiPath_Core_Activities_Design.DoubleClickImageWithBodyFactoryDisplayName));
            builder.AddCustomAttributes(typeof(DoubleClickTextWithBodyFactory), new DisplayNameAttribute(Design.Properties.UiPath_Core_Activities_Design.DoubleClickTextWithBodyFactoryDisplayName));
            // WindowScope is registered alone, while BrowserScope on the next line is paired with
            // BrowserScopeFactory. The same scope concept therefore uses the two different
            // overloads.
            builder.AddActivityDisplayName<WindowScope>(Design.Properties.UiPath_Core_Activities_Design.WindowScopeDisplayName);
            builder.AddActivityDisplayName<BrowserScope, BrowserScopeFactory>(Design.Properties.UiPath_Core_Activities_Design.BrowserScopeDisplayName);
            builder.AddActivityDisplayName<GetValue, GetValueFactory>(Design.Properties.UiPath_Core_Activities_Design.GetValueDisplayName);
            builder.AddActivityDisplayName<SetValue, SetValueFactory>(Design.Properties.UiPath_Core_Activities_Design.SetValueDisplayName);
            builder.AddActivityDisplayName<Click, ClickFactory>(Design.Properties.UiPath_Core_Activities_Design.ClickDisplayName);
            builder.AddActivityDisplayName<Hover, HoverFactory>(Design.Properties.UiPath_Core_Activities_Design.HoverDisplayName);
            builder.AddActivityDisplayName<TypeInto, TypeIntoFactory>(Design.Properties.UiPath_Core_Activities_Design.TypeIntoDisplayName);
            builder.AddActivityDisplayName<TypeSecureText, TypeSecureTextFactory>(Design.Properties.UiPath_Core_Activities_Design.TypeSecureTextDisplayName);
            builder.AddActivityDisplayName<SendHotkey, SendHotkeyFactory>(Design.Properties.UiPath_Core_Activities_Design.SendHotkeyDisplayName);
            builder.AddActivityDisplayName<Check, CheckFactory>(Design.Properties.UiPath_Core_Activities_Design.CheckDisplayName);
            builder.AddActivityDisplayName<SelectItem, SelectItemFactory>(Design.Properties.UiPath_Core_Activities_Design.SelectItemDisplayName);
            builder.AddActivityDisplayName<SelectMultipleItems, SelectMultipleItemsFactory>(Design.Properties.UiPath_Core_Activities_Design.SelectMultipleItemsDisplayName);
            builder.AddActivityDisplayName<SetFocus, SetFocusFactory>(Design.Properties.UiPath_Core_Activities_Design.SetFocusDisplayName);
            builder.AddActivityDisplayName<Activate, ActivateFactory>(Design.Properties.UiPath_Core_Activities_Design.ActivateDisplayName);
            builder.AddActivityDisplayName<Highlight, HighlightFactory>(Design.Properties.UiPath_Core_Activities_Design.HighlightDisplayName);
            // ElementScope has a factory, but IndicateOnScreen below it does not. The presence of
            // a second generic argument is decided per activity, not per group.
            builder.AddActivityDisplayName<ElementScope, ElementScopeFactory>(Design.Properties.UiPath_Core_Activities_Design.ElementScopeDisplayName);
            builder.AddActivityDisplayName<IndicateOnScreen>(Design.Properties.UiPath_Core_Activities_Design.IndicateOnScreenDisplayName);
            builder.AddActivityDisplayName<GetAncestor, GetAncestorFactory>(Design.Properties.UiPath_Core_Activities_Design.GetAncestorDisplayName);
            builder.AddActivityDisplayName<FindChildren, FindChildrenFactory>(Design.Properties.UiPath_Core_Activities_Design.FindChildrenDisplayName);
            // AnchorBase and AnchorContextAware are registered separately with different strings.
            // The second uses the key Anchor2DisplayName, which does not follow the class name.
            builder.AddActivityDisplayName<AnchorBase>(Design.Properties.UiPath_Core_Activities_Design.AnchorBaseDisplayName);
            builder.AddActivityDisplayName<AnchorContextAware>(Design.Properties.UiPath_Core_Activities_Design.Anchor2DisplayName);
            builder.AddActivityDisplayName<GetAttribute, GetAttributeFactory>(Design.Properties.UiPath_Core_Activities_Design.GetAttributeDisplayName);
            builder.AddActivityDisplayName<GetPosition, GetPositionFactory>(Design.Properties.UiPath_Core_Activities_Design.GetPositionDisplayName);
            builder.AddActivityDisplayName<WaitAttribute>(Design.Properties.UiPath_Core_Activities_Design.WaitAttributeDisplayName);
            builder.AddActivityDisplayName<SetClippingRegion>(Design.Properties.UiPath_Core_Activities_Design.SetClippingRegionDisplayName);
            builder.AddActivityDisplayName<TakeScreenshot, TakeScreenshotFactory>(Design.Properties.UiPath_Core_Activities_Design.TakeScreenshotDisplayName);
            builder.AddActivityDisplayName<ClickText, ClickTextFactory>(Design.Properties.UiPath_Core_Activities_Design.ClickTextDisplayName);
            builder.AddActivityDisplayName<HoverText, HoverTextFactory>(Design.Properties.UiPath_Core_Activities_Design.HoverTextDisplayName);
            builder.AddActivityDisplayName<GetVisibleText, GetVisibleTextFactory>(Design.Properties.UiPath_Core_Activities_Design.GetVisibleTextDisplayName);
            builder.AddActivityDisplayName<GetFullText, GetFullTextFactory>(Design.Properties.UiPath_Core_Activities_Design.GetFullTextDisplayName);
            builder.AddActivityDisplayName<ClickImage, ClickImageFactory>(Design.Properties.UiPath_Core_Activities_Design.ClickImageDisplayName);
            builder.AddActivityDisplayName<HoverImage, HoverImageFactory>(Design.Properties.UiPath_Core_Activities_Design.HoverImageDisplayName);
            // LoadImage and SaveImage take the one-argument form, unlike the surrounding image
            // activities that each come with a factory.
            builder.AddActivityDisplayName<LoadImage>(Design.Properties.UiPath_Core_Activities_Design.LoadImageDisplayName);
            builder.AddActivityDisplayName<SaveImage>(Design.Properties.UiPath_Core_Activities_Design.SaveImageDisplayName);
            builder.AddActivityDisplayName<FindImageMatches, FindImageMatchesFactory>(Design.Properties.UiPath_Core_Activities_Design.FindImageMatchesDisplayName);
            builder.AddActivityDisplayName<OnImageAppear, OnImageAppearFactory>(Design.Properties.UiPath_Core_Activities_Design.OnImageAppearDisplayName);
            builder.AddActivityDisplayName<OnImageVanish, OnImageVanishFactory>(Design.Properties.UiPath_Core_Activities_Design.OnImageVanishDisplayName);
            // The browser activities that act on page content (OpenBrowser through
            // SetWebAttribute) are paired with factories. The navigation activities after them
            // (NavigateTo through RefreshBrowser) register the activity type alone.
            builder.AddActivityDisplayName<OpenBrowser, OpenBrowserFactory>(Design.Properties.UiPath_Core_Activities_Design.OpenBrowserDisplayName);
            builder.AddActivityDisplayName<InjectJsScript, InjectJsScriptFactory>(Design.Properties.UiPath_Core_Activities_Design.InjectJsScriptDisplayName);
            builder.AddActivityDisplayName<InvokeActiveX, InvokeActiveXFactory>(Design.Properties.UiPath_Core_Activities_Design.InvokeActiveXDisplayName);
            builder.AddActivityDisplayName<InjectDotNetCode, InjectDotNetCodeFactory>(Design.Properties.UiPath_Core_Activities_Design.InjectDotNetCodeDisplayName);
            builder.AddActivityDisplayName<SetWebAttribute, SetWebAttributeFactory>(Design.Properties.UiPath_Core_Activities_Design.SetWebAttributeDisplayName);
            builder.AddActivityDisplayName<NavigateTo>(Design.Properties.UiPath_Core_Activities_Design.NavigateToDisplayName);
            builder.AddActivityDisplayName<CloseTab>(Design.Properties.UiPath_Core_Activities_Design.CloseTabDisplayName);
            builder.AddActivityDisplayName<GoBack>(Design.Properties.UiPath_Core_Activities_Design.GoBackDisplayName);
            builder.AddActivityDisplayName<GoForward>(Design.Properties.UiPath_Core_Activities_Design.GoForwardDisplayName);
            builder.AddActivityDisplayName<GoHome>(Design.Properties.UiPath_Core_Activities_Design.GoHomeDisplayName);
            builder.AddActivityDisplayName<RefreshBrowser>(Design.Properties.UiPath_Core_Activities_Design.RefreshBrowserDisplayName);
            // The window management activities, from GetActiveWindow to ShowWindow, all use the
            // one-argument form with one resource key per activity.
            builder.AddActivityDisplayName<GetActiveWindow>(Design.Properties.UiPath_Core_Activities_Design.GetActiveWindowDisplayName);
            builder.AddActivityDisplayName<CloseWindow>(Design.Properties.UiPath_Core_Activities_Design.CloseWindowDisplayName);
            builder.AddActivityDisplayName<HideWindow>(Design.Properties.UiPath_Core_Activities_Design.HideWindowDisplayName);
            builder.AddActivityDisplayName<MaximizeWindow>(Design.Properties.UiPath_Core_Activities_Design.MaximizeWindowDisplayName);
            builder.AddActivityDisplayName<MinimizeWindow>(Design.Properties.UiPath_Core_Activities_Design.MinimizeWindowDisplayName);
            builder.AddActivityDisplayName<MoveWindow>(Design.Properties.UiPath_Core_Activities_Design.MoveWindowDisplayName);
            builder.AddActivityDisplayName<RestoreWindow>(Design.Properties.UiPath_Core_Activities_Design.RestoreWindowDisplayName);
            builder.AddActivityDisplayName<ShowWindow>(Design.Properties.UiPath_Core_Activities_Design.ShowWindowDisplayName);
            // UseForegroundScope takes the UseForegroundDisplayName resource, another case where
            // the key differs from the class name.
            builder.AddActivityDisplayName<UseForegroundScope, UseForegroundScopeFactory>(Design.Properties.UiPath_Core_Activities_Design.UseForegroundDisplayName);
            // From here the V2 trigger and event activities and their older counterparts are
            // listed. Several pairs share one resource string. For example, GetSourceElementV2 and
            // GetSourceElement both use GetSourceElementDisplayName, and SystemTriggerV2 and
            // SystemTrigger both use SystemTriggerDisplayName. Both classes in a pair therefore
            // show identical labels, and editing that one resource changes both.
            builder.AddActivityDisplayName<GetSourceElementV2>(Design.Properties.UiPath_Core_Activities_Design.GetSourceElementDisplayName);
            builder.AddActivityDisplayName<ReplayUserEventV2>(Design.Properties.UiPath_Core_Activities_Design.ReplayUserEventDisplayName);
            builder.AddActivityDisplayName<HotkeyTriggerV2>(Design.Properties.UiPath_Core_Activities_Design.HotkeyTriggerDisplayName);
            builder.AddActivityDisplayName<SystemTriggerV2>(Design.Properties.UiPath_Core_Activities_Design.SystemTriggerDisplayName);
            builder.AddActivityDisplayName<MouseTriggerV2>(Design.Properties.UiPath_Core_Activities_Design.MouseTriggerDisplayName);
            builder.AddActivityDisplayName<SapSessionTrigger>(Design.Properties.UiPath_Core_Activities_Design.SapSessionTriggerDisplayName);
            builder.AddActivityDisplayName<SystemTrigger>(Design.Properties.UiPath_Core_Activities_Design.SystemTriggerDisplayName);
            builder.AddActivityDisplayName<ReplayUserEvent>(Design.Properties.UiPath_Core_Activities_Design.ReplayUserEventDisplayName);
            builder.AddActivityDisplayName<GetSourceElement>(Design.Properties.UiPath_Core_Activities_Design.GetSourceElementDisplayName);
            // MonitorEvents has no V2 counterpart in this list, so its MonitorEventsDisplayName
            // key is used by this activity alone.
            builder.AddActivityDisplayName<MonitorEvents>(Design.Properties.UiPath_Core_Activities_Design.MonitorEventsDisplayName);
            builder.AddActivityDisplayName<MouseTrigger>(Design.Properties.UiPath_Core_Activities_Design.MouseTriggerDisplayName);
            builder.AddActivityDisplayName<ClickImageTrigger>(Design.Properties.UiPath_Core_Activities_Design.ClickImageTriggerDisplayName);
            builder.AddActivityDisplayName<ClickTrigger>(Design.Properties.UiPath_Core_Activities_Design.ClickTriggerDisplayName);
            builder.AddActivityDisplayName<KeyPressTrigger>(Design.Properties.UiPath_Core_Activities_Design.KeyPressTriggerDisplayName);
            builder.AddActivityDisplayName<HotkeyTrigger>(Design.Properties.UiPath_Core_Activities_Design.HotkeyTriggerDisplayName);
            // GetEventInfo<> is an open generic type, so typeof receives the generic definition.
            // The label is registered once on that definition rather than on each constructed
            // GetEventInfo<T>.
            builder.AddCustomAttributes(typeof(GetEventInfo<>), new DisplayNameAttribute(Design.Properties.UiPath_Core_Activities_Design.GetEventInfoDisplayName));
            // This uses the member-name overload to label the activity's own DisplayName property
            // with the general DisplayName resource. The property is located by the string
            // "DisplayName", so a rename or misspelling is not caught by the compiler.
            builder.AddCustomAttributes(typeof(GetEventInfo<>), "DisplayName", new DisplayNameAttribute(Design.Properties.UiPath_Core_Activities_Design.DisplayName));
            // ClickImageTriggerV2, ClickTriggerV2 and KeyPressTriggerV2 reuse the same keys as
            // their older versions registered above. The two element-change triggers between them
            // have keys of their own.
            builder.AddActivityDisplayName<ClickImageTriggerV2>(Design.Properties.UiPath_Core_Activities_Design.ClickImageTriggerDisplayName);
            builder.AddActivityDisplayName<ElementStateChangeTrigger>(Design.Properties.UiPath_Core_Activities_Design.ElementStateChangeTriggerDisplayName);
            builder.AddActivityDisplayName<ElementAttributeChangeTrigger>(Design.Properties.UiPath_Core_Activities_Design.ElementAttributeChangeTriggerDisplayName);
            builder.AddActivityDisplayName<ClickTriggerV2>(Design.Properties.UiPath_Core_Activities_Design.ClickTriggerDisplayName);
            builder.AddActivityDisplayName<KeyPressTriggerV2>(Design.Properties.UiPath_Core_Activities_Design.KeyPressTriggerDisplayName);
            // Among the clipboard, application and process activities, only GetFromClipboard,
            // CopySelectedText and CloseApplication are paired with a factory. SetToClipboard,
            // OpenApplication and StartProcess register the activity type alone.
            builder.AddActivityDisplayName<GetFromClipboard, GetFromClipboardFactory>(Design.Properties.UiPath_Core_Activities_Design.GetFromClipboardDisplayName);
            builder.AddActivityDisplayName<SetToClipboard>(Design.Properties.UiPath_Core_Activities_Design.SetToClipboardDisplayName);
            builder.AddActivityDisplayName<CopySelectedText, CopySelectedTextFactory>(Design.Properties.UiPath_Core_Activities_Design.CopySelectedTextDisplayName);
            builder.AddActivityDisplayName<OpenApplication>(Design.Properties.UiPath_Core_Activities_Design.OpenApplicationDisplayName);
            builder.AddActivityDisplayName<CloseApplication, CloseApplicationFactory>(Design.Properties.UiPath_Core_Activities_Design.CloseApplicationDisplayName);
            builder.AddActivityDisplayName<StartProcess>(Design.Properties.UiPath_Core_Activities_Design.StartProcessDisplayName);
            builder.AddActivityDisplayName<Callout, CalloutFactory>(Design.Properties.UiPath_Core_Activities_Design.CalloutDisplayName);
            // CalloutScope is paired with the WithBody variant CalloutScopeWithBodyFactory, while
            // Callout above uses the plain CalloutFactory.
            builder.AddActivityDisplayName<CalloutScope, CalloutScopeWithBodyFactory>(Design.Properties.UiPath_Core_Activities_Design.CalloutScopeDisplayName);
            builder.AddActivityDisplayName<GetPassword>(Design.Properties.UiPath_Core_Activities_Design.GetPasswordDisplayName);
            // The SAP activities are written with their full namespace. Each name therefore binds
            // to the type in UiPath.Core.Activities.SAP even if another imported namespace
            // declares a type with the same simple name. LogonFactory, by contrast, is written
            // without a namespace and is resolved through the using directives.
            builder.AddActivityDisplayName<UiPath.Core.Activities.SAP.SelectDatesInCalendar>(Design.Properties.UiPath_Core_Activities_Design.SelectDatesInCalendarDisplayName);
            builder.AddActivityDisplayName<UiPath.Core.Activities.SAP.ClickToolbarButton>(Design.Properties.UiPath_Core_Activities_Design.ClickToolbarButtonDisplayName);
            builder.AddActivityDisplayName<UiPath.Core.Activities.SAP.SelectMenuItem>(Design.Properties.UiPath_Core_Activities_Design.SelectMenuItemDisplayName);
            builder.AddActivityDisplayName<UiPath.Core.Activities.SAP.ClickPictureOnScreen>(Design.Properties.UiPath_Core_Activities_Design.ClickPictureOnScreenDisplayName);
            builder.AddActivityDisplayName<UiPath.Core.Activities.SAP.ReadStatusbar>(Design.Properties.UiPath_Core_Activities_Design.ReadStatusbarDisplayName);
            builder.AddActivityDisplayName<UiPath.Core.Activities.SAP.ExpandTree>(Design.Properties.UiPath_Core_Activities_Design.ExpandTreeDisplayName);
            builder.AddActivityDisplayName<UiPath.Core.Activities.SAP.ExpandALVTree>(Design.Properties.UiPath_Core_Activities_Design.ExpandALVTreeDisplayName);
            builder.AddActivityDisplayName<UiPath.Core.Activities.SAP.ExpandALVHierarchicalTable>(Design.Properties.UiPath_Core_Activities_Design.ExpandALVHierarchicalTableDisplayName);
            builder.AddActivityDisplayName<UiPath.Core.Activities.SAP.CallTransaction>(Design.Properties.UiPath_Core_Activities_Design.CallTransactionDisplayName);
            // Logon and Login are separate SAP activities with separate strings, and only Logon is
            // paired with a factory.
            builder.AddActivityDisplayName<UiPath.Core.Activities.SAP.Logon, LogonFactory>(Design.Properties.UiPath_Core_Activities_Design.LogonDisplayName);
            builder.AddActivityDisplayName<UiPath.Core.Activities.SAP.Login>(Design.Properties.UiPath_Core_Activities_Design.LoginDisplayName);
            builder.AddActivityDisplayName<ExportUiTree>(Design.Properties.UiPath_Core_Activities_Design.ExportUiTreeDisplayName);
            builder.AddActivityDisplayName<CellScope>(Design.Properties.UiPath_Core_Activities_Design.CellScopeDisplayName);
            // Activity<> is the generic base for activities that return a value, and its Result
            // property is an OutArgument. Registering the member "Result" on the generic
            // definition gives that property one shared label from the Result resource, instead of
            // one line per activity.
            builder.AddCustomAttributes(typeof(System.Activities.Activity<>), "Result", new DisplayNameAttribute(Design.Properties.UiPath_Core_Activities_Design.Result));
            // TextExists and OCRTextExists also get a Result label, from the different key
            // ResultDisplayName, attached to their own types. These entries sit after the general
            // Activity<> entry, so both a general and a type-specific attribute for Result end up
            // in the builder for these two activities.
            builder.AddCustomAttributes(typeof(TextExists), "Result", new DisplayNameAttribute(Design.Properties.UiPath_Core_Activities_Design.ResultDisplayName));
            // The OCR counterpart of the previous line uses the same ResultDisplayName key, so
            // both existence checks label their Result property identically. Changing that one
            // resource changes both.
            builder.AddCustomAttributes(typeof(OCRTextExists), "Result", new DisplayNameAttribute(Design.Properties.UiPath_Core_Activities_Design.ResultDisplayName));
        }
        #endregion
    }
}
