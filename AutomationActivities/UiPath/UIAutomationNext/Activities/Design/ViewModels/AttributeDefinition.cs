/*
 * Holds a fixed, case-insensitive table of UI element attribute names and answers lookups against
 * it. Each entry has a description, a sort priority, a visibility flag and a result type. Two list
 * builders filter the table by the visibility flag for Windows or cross-platform use, sort by
 * priority and turn each entry into a bold combo box item with its description. The lookup methods
 * resolve one name to its description, its full definition or just its result type, and each
 * handles unknown names with its own fallback. The private readonly table is built once when the
 * type is first used and no member here changes it, so all methods read the same shared state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    /// <summary>
    /// Each instance is an immutable row of the static table below: the constructor sets all four
    /// properties and none of them has a setter.
    /// </summary>
    internal class AttributeDefinition
    {
        /// <summary>
        /// Gets a collection of attribute items.
        /// </summary>
        /// <returns>Attribute items.</returns>
        public static SearchableComboBoxItem[] GetWindowsItems()
        {
            // Keeps entries marked Everywhere or WindowsOnly, so CrossPlatformOnly and None
            // entries are left out. For example "visible" (WindowsOnly, priority 0) heads this
            // list, while "colName" (CrossPlatformOnly) is absent. ToArray runs the lazy query at
            // once, so each call builds new item objects.
            return GetOrderedComboBoxItems(a => a.Value.Usage == ShowIn.Everywhere || a.Value.Usage == ShowIn.WindowsOnly).ToArray();
        }

        /// <summary>
        /// Builds the cross-platform list, which keeps Everywhere and CrossPlatformOnly entries in
        /// place of the WindowsOnly ones.
        /// </summary>
        public static SearchableComboBoxItem[] GetPortableItems()
        {
            // Because "visible" is WindowsOnly, "checked" (priority 1) comes first here. Entries
            // built with a null description, such as "id" or "tabindex", are still listed, only
            // without a description.
            return GetOrderedComboBoxItems(a => a.Value.Usage == ShowIn.Everywhere || a.Value.Usage == ShowIn.CrossPlatformOnly).ToArray();
        }

        /// <summary>
        /// Looks up the attribute ignoring case and reports whether a usable description exists. A
        /// null attribute reaches Dictionary.TryGetValue, which throws ArgumentNullException.
        /// </summary>
        public static bool TryGetDescription(string attribute, out string description)
        {
            // The out parameter must be assigned on every path; setting it first covers both false
            // returns, so description is null whenever the method returns false, including for
            // names not in the table.
            description = null;
            // A successful lookup alone is not enough: many entries, such as "colName" or "rdpid",
            // were built with a null description, and the IsNullOrEmpty check makes those return
            // false just like unknown names.
            if (s_definitions.TryGetValue(attribute, out AttributeDefinition item) && item != null && !item.Description.IsNullOrEmpty())
            {
                description = item.Description;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stores the four values unchanged with no validation, so a null description or any
        /// priority value is accepted. Priority only affects list ordering, with lower values
        /// listed first.
        /// </summary>
        public AttributeDefinition(string description, int priority, ShowIn usage, Type type)
        {
            Description = description;
            Priority = priority;
            Usage = usage;
            Type = type;
        }

        /// <summary>
        /// Text from the Properties resources, shown next to the name in the combo box and returned
        /// by TryGetDescription; it is null for many unlisted entries.
        /// </summary>
        public string Description { get; }
        /// <summary>
        /// Sort key for the combo box lists, in ascending order. OrderBy is stable, so ties among
        /// the many DefaultPriority entries keep the order in which the dictionary enumerates them.
        /// </summary>
        public int Priority { get; }
        /// <summary>
        /// Decides which list builder includes the entry. None hides the entry from both lists, but
        /// it stays available to the lookup methods.
        /// </summary>
        public ShowIn Usage { get; }
        /// <summary>
        /// Type that the lookup methods report for the attribute's value, for example bool for
        /// "checked", Rectangle for "position" and List&lt;string&gt; for "items".
        /// </summary>
        public Type Type { get; }

        /// <summary>
        /// Gets the definition of the requested attribute.
        /// </summary>
        /// <param name="attribute">Attribute name.</param>
        /// <returns>Tuple containing information about the attribute, such as description, priority and result type.</returns>
        public static (string Description, int Priority, Type Type) GetAttributeDefinition(string attribute)
        {
            // An unknown name gets a fallback tuple of null description, DefaultPriority and
            // typeof(object), so "foo" yields (null, 12, object). A null attribute throws from
            // TryGetValue instead.
            if (!s_definitions.TryGetValue(attribute, out AttributeDefinition item))
                return (null, DefaultPriority, typeof(object));

            // Matching ignores case, so "HWND" returns the "hwnd" entry as (its description, 12,
            // int).
            return (item.Description, item.Priority, item.Type);
        }

        /// <summary>
        /// Gets the result type for an attribute.
        /// </summary>
        /// <param name="attribute">Attribute name.</param>
        /// <returns>Attribute type.</returns>
        public static Type GetAttributeResultType(string attribute)
        {
            // Null, empty or whitespace-only names return null before the dictionary is touched,
            // so unlike the other lookups this one does not throw on null.
            if (string.IsNullOrWhiteSpace(attribute))
                return null;
            // Unknown names fall back to typeof(string) here, whereas GetAttributeDefinition falls
            // back to typeof(object); "foo" therefore gives string here and object there.
            if (!s_definitions.TryGetValue(attribute, out AttributeDefinition item))
                return typeof(string);

            // Known names return the type from the table, including entries hidden with
            // ShowIn.None; for example "scaleFactor" gives float.
            return item.Type;
        }

        /// <summary>
        /// Shared pipeline for both list builders: it filters the table with the caller's
        /// predicate, sorts ascending by Priority, then projects each pair into a combo box item
        /// named by the attribute key and carrying the entry's description. The query is lazy, so
        /// nothing runs until the caller enumerates it, and every item has IsNameBold set to true.
        /// </summary>
        private static IEnumerable<SearchableComboBoxItem> GetOrderedComboBoxItems(Func<KeyValuePair<string, AttributeDefinition>, bool> predicate)
            => s_definitions.Where(predicate)
                            .OrderBy(a => a.Value.Priority)
                            .Select(att => new SearchableComboBoxItem(att.Key, description: att.Value.Description) { IsNameBold = true });
        /// <summary>
        /// Priority given to each entry without an explicit rank, and the fallback priority for
        /// unknown names. At 12 it is one above the highest explicit rank (11, "class"), so the
        /// twelve ranked attributes sort ahead of the rest in both lists. An explicit rank of 12 or
        /// more would mix that entry in among the defaulted ones.
        /// </summary>
        private const int DefaultPriority = 12;
        /// <summary>
        /// Keys compare with StringComparer.OrdinalIgnoreCase, so lookups such as "Visible" or
        /// "APPPATH" find their entries. The collection initializer calls Add for each pair. A key
        /// that repeats an existing one, even if it differs only in case, therefore throws
        /// ArgumentException while the static field is initialised, and the whole type becomes
        /// unusable.
        /// </summary>
        private static readonly Dictionary<string, AttributeDefinition> s_definitions = new(StringComparer.OrdinalIgnoreCase)
            {
                { "visible", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeVisibleDescription, 0, ShowIn.WindowsOnly, typeof(bool)) },
                { "checked", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeCheckedDescription, 1, ShowIn.Everywhere, typeof(bool)) },
                { "enabled", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeEnabledDescription, 2, ShowIn.None, typeof(bool))},
                { "innerHtml", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeInnerHtmlDescription, 3, ShowIn.Everywhere, typeof(string))},
                { "src", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeSrcDescription, 4, ShowIn.Everywhere, typeof(string))},
                { "text", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeTextDescription, 5, ShowIn.Everywhere, typeof(string))},
                { "alt", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeAltDescription, 6, ShowIn.WindowsOnly, typeof(string))},
                { "editable", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeEditableDescription, 7, ShowIn.WindowsOnly, typeof(bool))},
                { "hasFocus", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeHasFocusDescription, 8, ShowIn.Everywhere, typeof(bool))},
                { "aaname", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeAanameDescription, 9, ShowIn.Everywhere, typeof(string))},
                { "aastate", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeAastateDescription, 10, ShowIn.Everywhere, typeof(string))},
                { "class", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeClassDescription, 11, ShowIn.Everywhere, typeof(string))},
                { "accCtxInfo", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeAccessibleContextInfoDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(string))},
                { "app", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeAppDescription, DefaultPriority, ShowIn.Everywhere, typeof(string))},
                { "AppPath", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeAppPathDescription, DefaultPriority, ShowIn.Everywhere, typeof(string))},
                { "aria-label", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeAriaLabelDescription, DefaultPriority, ShowIn.Everywhere, typeof(string))},
                { "aria-role", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeAriaRoleDescription, DefaultPriority, ShowIn.Everywhere, typeof(string))},
                { "automationId", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeAutomationIdDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(string))},
                { "cls", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeClsDescription, DefaultPriority, ShowIn.Everywhere, typeof(string))},
                { "colName", new AttributeDefinition(null, DefaultPriority, ShowIn.CrossPlatformOnly, typeof(string))},
                { "cookie", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeCookieDescription, DefaultPriority, ShowIn.Everywhere, typeof(string))},
                { "css-selector", new AttributeDefinition(null, DefaultPriority, ShowIn.CrossPlatformOnly, typeof(string))},
                { "data-hide-on-smallscreens", new AttributeDefinition(null, DefaultPriority, ShowIn.CrossPlatformOnly, typeof(string))},
                { "ctrlId", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeCtrlIdDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(string))},
                { "ctrlName", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeCtrlNameDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(string))},
                { "foreground", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeForegroundDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(bool))},
                { "hwnd", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeHwndDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(int))},
                { "id", new AttributeDefinition(null, DefaultPriority, ShowIn.CrossPlatformOnly, typeof(string))},
                { "innerText", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeInnerTextDescription, DefaultPriority, ShowIn.Everywhere, typeof(string))},
                { "isUiPathJavaBridgeEnabled", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeIsUiPathJavaBridgeEnabledDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(bool))},
                { "isJavaWindow", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeIsJavaWindowDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(bool))},
                { "items", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeItemsDescription, DefaultPriority, ShowIn.Everywhere, typeof(List<string>))},
                { "javaState", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeJavaStateDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(string))},
                { "labeledBy", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeLabeledByDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(string))},
                { "name", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeNameDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(string))},
                { "outerHtml", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeOuterHtmlDescription, DefaultPriority, ShowIn.Everywhere, typeof(string))},
                { "outerText", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeOuterTextDescription, DefaultPriority, ShowIn.Everywhere, typeof(string))},
                { "parentClass", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeParentClassDescription, DefaultPriority, ShowIn.Everywhere, typeof(string))},
                { "parentId", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeParentIdDescription, DefaultPriority, ShowIn.Everywhere, typeof(string))},
                { "parentName", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeParentNameDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(string))},
                { "PID", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributePIDDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(int))},
                { "position", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributePositionDescription, DefaultPriority, ShowIn.Everywhere, typeof(Rectangle))},
                { "readyState", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeReadyStateDescription, DefaultPriority, ShowIn.Everywhere, typeof(string))},
                { "relativeVisibility", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeRelativeVisibilityDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(bool))},
                { "role", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeRoleDescription, DefaultPriority, ShowIn.Everywhere, typeof(string))},
                { "rowName", new AttributeDefinition(null, DefaultPriority, ShowIn.CrossPlatformOnly, typeof(string))},
                { "selectedItem", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeSelectedItemDescription, DefaultPriority, ShowIn.Everywhere, typeof(string))},
                { "subsystem", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeSubsystemDescription, DefaultPriority, ShowIn.Everywhere, typeof(string))},
                { "tabindex", new AttributeDefinition(null, DefaultPriority, ShowIn.CrossPlatformOnly, typeof(int))},
                { "tableCol", new AttributeDefinition(null, DefaultPriority, ShowIn.CrossPlatformOnly, typeof(int))},
                { "tableRow", new AttributeDefinition(null, DefaultPriority, ShowIn.CrossPlatformOnly, typeof(int))},
                { "tag", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeTagDescription, DefaultPriority, ShowIn.Everywhere, typeof(string))},
                { "TID", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeTIDDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(int))},
                { "title", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeTitleDescription, DefaultPriority, ShowIn.Everywhere, typeof(string))},
                { "type", new AttributeDefinition(null, DefaultPriority, ShowIn.CrossPlatformOnly, typeof(string))},
                { "url", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeUrlDescription, DefaultPriority, ShowIn.Everywhere, typeof(string))},
                { "virtualName", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeVirtualNameDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(string))},
                { "visibleInnerText", new AttributeDefinition(null, DefaultPriority, ShowIn.CrossPlatformOnly, typeof(string))},
                { "visibility", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeVisibilityDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(NVisibilityLevel))},
                { "helpText", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeHelpTextDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(string))},
                { "legacyAccHelp", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeLegacyAccHelpDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(string))},
                { "componentName", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeComponentNameDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(string))},
                { "baseClassName", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeBaseClassNameDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(string))},
                { "fullClassName", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeFullClassNameDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(string))},
                { "accessibleClass", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeAccessibleClassDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(string))},
                { "accessibleFullClass", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeAccessibleFullClassDescription, DefaultPriority, ShowIn.WindowsOnly, typeof(string))},

                // Extension and unlisted attributes for Desktop Automation
                { "isJavaBridgeEnabled", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "isRemoteApp", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(int))},
                { "rdpid", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(int))},
                { "isRemoteElement", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "colorInverse", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "colorIntensified", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "colorIndex", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "allColTooltips", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(List<string>))},
                { "scrollPageSize", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(int))},
                { "scrollpos", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(int))},
                { "scrollmax", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(int))},
                { "scrollmin", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(int))},
                { "columnCount", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(int))},
                { "rowCount", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(int))},
                { "isbrowsertabactive", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "ui5-allColLabels", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(List<string>))},
                { "selectedItems", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(List<string>))},
                { "hasTableAncestor", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeHasTableAncestorDescription, DefaultPriority, ShowIn.None, typeof(int))},
                { "treeDepth", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeTreeDepthDescription, DefaultPriority, ShowIn.None, typeof(int))},
                { "isExpanded", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeIsExpandedDescription, DefaultPriority, ShowIn.None, typeof(bool))},
                { "backgroundColor", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeBackgroundColorDescription, DefaultPriority, ShowIn.None, typeof(string))},
                { "foregroundColor", new AttributeDefinition(Properties.UiPath_UIAutomationNext.AttributeForegroundColorDescription, DefaultPriority, ShowIn.None, typeof(string))},

                // Extension and unlisted attributes for Web Automation
                { "uipath-web-automation-framework", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(DriverWebFramework))},
                { "readonly", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "disabled", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "supportsMultipageScraping", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "isminimized", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "alterIfDisabled", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "isValidRemoteRuntimeVersion", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "isValidRemoteDriverVersion", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "isRemotePluginInstalled", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "isCustomRemoteApp", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "sapReadyState", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "sapScreen", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(int))},
                { "sapSession", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(int))},
                { "sapSysNumber", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(int))},
                { "displayDpiScaleFactor", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(float))},
                { "scaleFactor", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(float))},
                { "wndExtStyles", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(long))},
                { "wndStyles", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(long))},
                { "isMDIChild", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "isBrowserTabContentInaccessible", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "isBrowserFileUrlError", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "isExtensionWorkingForBrowserWindow", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "isBrowserRunningWithMultipleProfiles", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "driverVersionsEmbeddedInBrowserExtension", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(List<string>))},
                { "canLoadDriverInBrowserExtension", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "isBrowserExtensionInstalled", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "isBrowserExtensionNeeded", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "isIEWithProtectedMode", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "isBlockedIEModeTabInEdge", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "browserName", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(int))},
                { "isbrowser", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "sapScriptingStatus", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(int))},
                { "canAccessElementProcess", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "size", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(Rectangle))},
                { "isiewindow", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
                { "isappcontainer", new AttributeDefinition(null, DefaultPriority, ShowIn.None, typeof(bool))},
            };

        /// <summary>
        /// Controls only which combo box list shows an entry. It has no effect on
        /// GetAttributeDefinition, GetAttributeResultType or TryGetDescription.
        /// </summary>
        internal enum ShowIn
        {
            /// <summary>
            /// Listed nowhere but still resolvable by name; "enabled" is an example, even though it
            /// has a description and priority 2.
            /// </summary>
            None,
            /// <summary>
            /// Included by both GetWindowsItems and GetPortableItems.
            /// </summary>
            Everywhere,
            /// <summary>
            /// Included only by GetWindowsItems.
            /// </summary>
            WindowsOnly,
            /// <summary>
            /// Included only by GetPortableItems.
            /// </summary>
            CrossPlatformOnly
        }
    }
}
