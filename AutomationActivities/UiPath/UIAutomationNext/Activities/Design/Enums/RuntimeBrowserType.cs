/*
 * Lists the browser types a runtime can be set to, from None through Firefox, with fixed numbers 0
 * to 4. Each member gets its display name and description from localized resources, named by
 * resource key. A custom editor converter controls how the enum is shown and picked in its editor.
 */
using UiPath.Shared.Activities.Design.Attributes;
using UiPath.UIAutomationNext.Activities.Design.Converters;
using UiPath.UIAutomationNext.Attributes;

namespace UiPath.UIAutomationNext.Activities.Design.Enums
{
    /// <summary>
    /// The display and editing behaviour comes from the converter type named here, not from the
    /// enum itself.
    /// </summary>
    [EnumEditorConverter(typeof(RuntimeBrowserTypeEditorConverter))]
    internal enum RuntimeBrowserType
    {
        /// <summary>
        /// nameof passes the resource key as a string, so renaming a resource without updating
        /// these attributes fails to compile instead of showing blank text. None is 0, which is
        /// also the enum's default value.
        /// </summary>
        [LocalizedDescription(
            nameof(UiPath.UIAutomationNext.Activities.Design.Properties.Resources
                .BrowserTypeNoneDescription))]
        [LocalizedDisplayName(
            nameof(UiPath.UIAutomationNext.Activities.Design.Properties.Resources.NBrowserTypeNone))]
        None = 0,

        /// <summary>
        /// The explicit numbers tie each member to its value, so reordering the members does not
        /// change their numbers.
        /// </summary>
        [LocalizedDescription(
            nameof(UiPath.UIAutomationNext.Activities.Design.Properties.Resources
                .BrowserTypeDefaultBrowserOSDescription))]
        [LocalizedDisplayName(nameof(UiPath.UIAutomationNext.Activities.Design.Properties.Resources.DefaultOSBrowser))]
        DefaultOSBrowser = 1,

        [LocalizedDescription(nameof(UiPath.UIAutomationNext.Activities.Design.Properties.Resources
            .BrowserTypeChromeDescription))]
        [LocalizedDisplayName(nameof(UiPath.UIAutomationNext.Activities.Design.Properties.Resources.Chrome))]
        Chrome = 2,

        [LocalizedDescription(nameof(UiPath.UIAutomationNext.Activities.Design.Properties.Resources
            .BrowserTypeEdgeDescription))]
        [LocalizedDisplayName(nameof(UiPath.UIAutomationNext.Activities.Design.Properties.Resources.Edge))]
        Edge = 3,

        [LocalizedDescription(nameof(UiPath.UIAutomationNext.Activities.Design.Properties.Resources
            .BrowserTypeFirefoxDescription))]
        [LocalizedDisplayName(nameof(UiPath.UIAutomationNext.Activities.Design.Properties.Resources.Firefox))]
        Firefox = 4
    }
}
