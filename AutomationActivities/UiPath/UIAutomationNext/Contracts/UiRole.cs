/*
 * Maps element descriptions reported by different UI technologies to a UIElementType. Role-name
 * sets are paired with types in s_rolesToTypes, and web tag names with types in s_webRoles; the
 * static constructor fills both once. GetUIElementType searches the role sets, and the Win32 and
 * accessibility variants start from its result and then refine it with the element state and the
 * window class or automation id. The web, Java, Silverlight, UI Automation and SAP lookups use
 * their own fixed comparisons. Names are lowercased or compared ignoring case before matching, and
 * each classifier returns UIElementType.None when it cannot classify its input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    internal static class UiRole
    {
        private static readonly ISet<string> s_allRoles = new HashSet<string>
        {
            "alert",
            "animation",
            "application",
            "border",
            "button",
            "caret",
            "cell",
            "character",
            "chart",
            "check box",
            "client",
            "clock",
            "color chooser",
            "column",
            "column header",
            "combo box",
            "cursor",
            "diagram",
            "dial",
            "dialog",
            "document",
            "drop down",
            "drop down button",
            "editable text",
            "element",
            "equation",
            "frame",
            "graphic",
            "grip",
            "grid drop down button",
            "grouping",
            "headercell",
            "help balloon",
            "hot key field",
            "indicator",
            "IP address",
            "label",
            "layered pane",
            "link",
            "list",
            "list item",
            "menu",
            "menu bar",
            "menu button",
            "menu item",
            "outline",
            "outline button",
            "outline item",
            "page tab",
            "page tab list",
            "pane",
            "panel",
            "password text",
            "popup menu",
            "progress bar",
            "property page",
            "push button",
            "radio button",
            "root pane",
            "row",
            "row header",
            "scroll bar",
            "scroll pane",
            "separator",
            "slider",
            "sound",
            "spin box",
            "spinbox",
            "split button",
            "status bar",
            "tab item",
            "table",
            "tableheader",
            "text",
            "title bar",
            "toggle button",
            "tool bar",
            "tool tip",
            "tree",
            "viewport",
            "white space",
            "window"
        };

        /// <summary>
        /// Includes 'tab item', so such elements classify as Button; TabPage comes only from the
        /// 'page tab' role.
        /// </summary>
        private static readonly ISet<string> s_buttonRoles = new HashSet<string>
        {
            "button",
            "drop down button",
            "menu button",
            "outline button",
            "push button",
            "split button",
            "tab item",
            "toggle button",
            "labeledbutton",
            "calendarbutton",
            "calendardaybutton",
        };

        private static readonly ISet<string> s_checkBoxRoles = new HashSet<string>
        {
            "check box",
            "checkbox",
        };

        private static readonly ISet<string> s_dropDownRoles = new HashSet<string>
        {
            "combo box",
            "drop down",
            "combobox",
        };

        private static readonly ISet<string> s_iconRoles = new HashSet<string>
        {
            "graphic",
            "image"
        };

        /// <summary>
        /// Any role here yields InputBox, which GetWin32UIElementType and GetAAUIElementType turn
        /// into InputBoxPassword when the state contains 'protected'.
        /// </summary>
        private static readonly ISet<string> s_inputBoxRoles = new HashSet<string>
        {
            "editable text",
            "inputbox",
            "textbox",
            "richtextbox",
            "datepickertextbox",
            "textsearch",
            "autocompletebox",
        };

        private static readonly ISet<string> s_passwordBoxRoles = new HashSet<string>
        {
            "passwordbox",
        };

        private static readonly ISet<string> s_radioButtonRoles = new HashSet<string>
        {
            "radio button",
            "radiobutton",
        };

        private static readonly ISet<string> s_listRoles = new HashSet<string>
        {
            "list",
        };

        private static readonly ISet<string> s_tableRoles = new HashSet<string>
        {
            "table",
        };

        /// <summary>
        /// 'password text' classifies as plain Text here; only GetJavaUIElementType treats it as a
        /// password box, and only when the state is editable.
        /// </summary>
        private static readonly ISet<string> s_textRoles = new HashSet<string>
        {
            "character",
            "equation",
            "IP address",
            "label",
            "link",
            "password text",
            "text",
            "textblock",
        };

        private static readonly ISet<string> s_cellRoles = new HashSet<string>
        {
            "cell",
        };

        private static readonly ISet<string> s_pageTabRoles = new HashSet<string>
        {
            "page tab",
        };

        private static readonly ISet<string> s_pageTabContainerRoles = new HashSet<string>
        {
            "page tab list",
        };

        private static readonly ISet<string> s_toolbarRoles = new HashSet<string>
        {
            "tool bar",
            "menu bar",
        };

        /// <summary>
        /// Maps to Container, the same type the web map gives to header and form tags.
        /// </summary>
        private static readonly ISet<string> s_groupBoxRoles = new HashSet<string>
        {
            "group",
        };

        /// <summary>
        /// Keyed by lowercase HTML tag name and used by GetWebUIElementType for every tag except
        /// input.
        /// </summary>
        private static readonly Dictionary<string, UIElementType> s_webRoles =
            new Dictionary<string, UIElementType>();

        /// <summary>
        /// Keyed by set reference rather than contents, but it is only enumerated and never looked
        /// up by key. No role string appears in two of the sets, so whichever pair matches first
        /// cannot change the result.
        /// </summary>
        private static readonly Dictionary<ISet<string>, UIElementType> s_rolesToTypes =
            new Dictionary<ISet<string>, UIElementType>();

        /// <summary>
        /// Consulted only for input tags and keyed by the lowercased type attribute.
        /// </summary>
        private static readonly Dictionary<string, UIElementType> s_webInputTagElementTypeMapping =
            new Dictionary<string, UIElementType>
            {
                {"checkbox", UIElementType.CheckBox},
                {"combobox", UIElementType.DropDown},
                {"radio", UIElementType.RadioButton},
                {"button", UIElementType.Button},
                {"submit", UIElementType.Button},
                {"password", UIElementType.InputBoxPassword},
                {"text", UIElementType.InputBox}
            };

        /// <summary>
        /// Runs once before the class is first used. The dictionaries are static readonly but still
        /// mutable, so every entry must be added here before any lookup. Dictionary.Add throws on a
        /// repeated tag or set, which would make the type fail to initialize.
        /// </summary>
        static UiRole()
        {
            s_webRoles.Add("a", UIElementType.Text);
            s_webRoles.Add("p", UIElementType.Text);
            s_webRoles.Add("label", UIElementType.Text);
            s_webRoles.Add("bdi", UIElementType.Text);
            s_webRoles.Add("ul", UIElementType.List);
            s_webRoles.Add("li", UIElementType.ListItem);
            s_webRoles.Add("tr", UIElementType.TableRow);
            s_webRoles.Add("button", UIElementType.Button);
            s_webRoles.Add("svg", UIElementType.Icon);
            s_webRoles.Add("circle", UIElementType.Icon);
            s_webRoles.Add("path", UIElementType.Icon);
            s_webRoles.Add("icon", UIElementType.Icon);
            s_webRoles.Add("img", UIElementType.Icon);
            s_webRoles.Add("mat-icon", UIElementType.Icon);
            s_webRoles.Add("select", UIElementType.DropDown);
            s_webRoles.Add("textarea", UIElementType.InputBox);
            s_webRoles.Add("header", UIElementType.Container);
            s_webRoles.Add("form", UIElementType.Container);
            s_rolesToTypes.Add(s_buttonRoles, UIElementType.Button);
            s_rolesToTypes.Add(s_checkBoxRoles, UIElementType.CheckBox);
            s_rolesToTypes.Add(s_dropDownRoles, UIElementType.DropDown);
            s_rolesToTypes.Add(s_iconRoles, UIElementType.Icon);
            s_rolesToTypes.Add(s_inputBoxRoles, UIElementType.InputBox);
            s_rolesToTypes.Add(s_passwordBoxRoles, UIElementType.InputBoxPassword);
            s_rolesToTypes.Add(s_radioButtonRoles, UIElementType.RadioButton);
            s_rolesToTypes.Add(s_textRoles, UIElementType.Text);
            s_rolesToTypes.Add(s_cellRoles, UIElementType.Cell);
            s_rolesToTypes.Add(s_pageTabRoles, UIElementType.TabPage);
            s_rolesToTypes.Add(s_pageTabContainerRoles, UIElementType.TabPageContainer);
            s_rolesToTypes.Add(s_listRoles, UIElementType.List);
            s_rolesToTypes.Add(s_tableRoles, UIElementType.Table);
            s_rolesToTypes.Add(s_toolbarRoles, UIElementType.Toolbar);
            s_rolesToTypes.Add(s_groupBoxRoles, UIElementType.Container);
        }

        /// <summary>
        /// Example: 'Push Button' becomes 'push button', is found in s_buttonRoles and returns
        /// Button; 'window' is in no set and returns None.
        /// </summary>
        public static UIElementType GetUIElementType(string role)
        {
            if (string.IsNullOrWhiteSpace(role))
            {
                return UIElementType.None;
            }

            role = role.ToLowerInvariant();
            // Scans the pairs in turn and does a hash lookup in each set. The match is exact on
            // the whole lowercased string, so 'checkbox ' with a trailing space finds nothing.
            var searchResult = s_rolesToTypes.FirstOrDefault(pair => pair.Key.Contains(role));

            // If the KeyValuePair is the default value, that means the search returned nothing
            if (searchResult.Key == null)
            {
                return UIElementType.None;
            }

            return searchResult.Value;
        }

        /// <summary>
        /// Only the tag decides, except for input elements, where the type attribute picks the
        /// kind. Examples: ('INPUT', 'Password') gives InputBoxPassword; ('input', 'date') and
        /// ('input', null) fall back to InputBox; ('DIV', 'text') gives None because type is
        /// ignored for other tags.
        /// </summary>
        public static UIElementType GetWebUIElementType(string tag, string type)
        {
            if (string.IsNullOrWhiteSpace(tag))
            {
                return UIElementType.None;
            }

            tag = tag.ToLowerInvariant();
            // A blank type is left unchanged. The whitespace check below keeps it away from
            // TryGetValue, which throws on a null key.
            if (!string.IsNullOrWhiteSpace(type))
            {
                type = type.ToLowerInvariant();
            }

            if (tag == "input")
            {
                return !string.IsNullOrWhiteSpace(type) &&
                       s_webInputTagElementTypeMapping.TryGetValue(type, out var uiElementType)
                    ? uiElementType
                    : UIElementType.InputBox;
            }

            return s_webRoles.TryGetValue(tag, out UIElementType webRole)
                ? webRole
                : UIElementType.None;
        }

        /// <summary>
        /// Returns a dictionary containing tag and type attributes of input web controls that are used to determine element type.
        /// </summary>
        public static System.Collections.Generic.IReadOnlyDictionary<string, UIElementType>
            GetWebInputTagElementTypeMapping()
        {
            // Returns the same dictionary instance that GetWebUIElementType reads, exposed only
            // through the read-only interface.
            return s_webInputTagElementTypeMapping;
        }

        /// <summary>
        /// Checks the role first, then the window class. Worked case: role 'combo box' with class
        /// 'SysDateTimePick32' gives DropDown from the role; the lowercased class contains
        /// 'datetimepick', so the result is InputBox. Any role type other than None wins over all
        /// the class rules that follow.
        /// </summary>
        public static UIElementType GetWin32UIElementType(string role, string aaState, string cls)
        {
            var isProtected = IsProtected(aaState);
            var type = GetUIElementType(role);
            // Done before the class checks, so a protected input role becomes InputBoxPassword
            // even when no class is given.
            if (type == UIElementType.InputBox && isProtected)
            {
                type = UIElementType.InputBoxPassword;
            }

            if (string.IsNullOrWhiteSpace(cls))
            {
                return type;
            }

            cls = cls.ToLowerInvariant();
            if (type == UIElementType.DropDown && cls.IndexOf("datetimepick") != -1)
            {
                return UIElementType.InputBox;
            }

            if (type != UIElementType.None)
            {
                return type;
            }

            cls = cls.ToLowerInvariant();
            // These class fallbacks apply only when the role gave None. Names are matched exactly,
            // except richedit, which accepts any suffix such as 'richedit20w'.
            if (cls == "edit" || cls == "_wwg" || cls.StartsWith("richedit"))
            {
                return UIElementType.InputBox;
            }

            if (cls == "combobox")
            {
                return UIElementType.DropDown;
            }

            if (cls == "syslistview32" || cls == "combolbox" || cls == "listbox")
            {
                return UIElementType.List;
            }

            // Class names starting with 'windowsforms' are searched for fragments. For example,
            // 'WindowsForms10.EDIT.app.0.1' lowercased contains '.edit' and yields InputBox, or
            // InputBoxPassword if the state contains 'protected'. Names that match no fragment
            // fall through to None.
            if (cls.StartsWith("windowsforms"))
            {
                if (cls.IndexOf(".edit") != -1 || cls.IndexOf(".richedit") != -1 ||
                    cls.IndexOf("datetimepick") != -1)
                {
                    return isProtected ? UIElementType.InputBoxPassword : UIElementType.InputBox;
                }

                if (cls.IndexOf(".combobox.") != -1)
                {
                    return UIElementType.DropDown;
                }

                if (cls.IndexOf(".listbox.") != -1 || cls.IndexOf(".systreeview") != -1)
                {
                    return UIElementType.List;
                }

                if (cls.IndexOf(".button.") != -1)
                {
                    return UIElementType.Button;
                }
            }

            return UIElementType.None;
        }

        /// <summary>
        /// Uses the same role and protected logic as the Win32 path but refines by automation id
        /// instead of window class: an InputBox whose id equals 'System.ItemNameDisplay' in any
        /// case is reported as Text. A protected box is already InputBoxPassword at that point, so
        /// it keeps that type.
        /// </summary>
        public static UIElementType GetAAUIElementType(string role, string aaState, string automationId)
        {
            var isProtected = IsProtected(aaState);
            var type = GetUIElementType(role);
            if (type == UIElementType.InputBox && isProtected)
            {
                type = UIElementType.InputBoxPassword;
            }

            if (string.IsNullOrWhiteSpace(automationId))
            {
                return type;
            }

            automationId = automationId.ToLowerInvariant();
            if (type == UIElementType.InputBox && automationId == "system.itemnamedisplay")
            {
                return UIElementType.Text;
            }

            return type;
        }

        /// <summary>
        /// Does not use the role sets and returns a type only for editable text-like roles. 'label'
        /// with state 'focusable,editable' gives InputBox, 'password text' in an editable state
        /// gives InputBoxPassword, and a missing state or any other role gives None.
        /// </summary>
        public static UIElementType GetJavaUIElementType(string role, string aastate)
        {
            if (string.IsNullOrWhiteSpace(role) || string.IsNullOrWhiteSpace(aastate))
            {
                return UIElementType.None;
            }

            role = role.ToLowerInvariant();
            if (aastate.IndexOf("editable", StringComparison.OrdinalIgnoreCase) != -1)
            {
                if (role == "text" || role == "label")
                {
                    return UIElementType.InputBox;
                }

                if (role == "password text")
                {
                    return UIElementType.InputBoxPassword;
                }
            }

            return UIElementType.None;
        }

        /// <summary>
        /// Recognizes only the two hyperlink button roles, as Text; every other Silverlight role,
        /// plain buttons included, returns None.
        /// </summary>
        public static UIElementType GetSilverlightUIElementType(string role)
        {
            if (string.IsNullOrWhiteSpace(role))
            {
                return UIElementType.None;
            }

            role = role.ToLowerInvariant();
            if (role == "hyperlinkbutton" || role == "hyperlinkmessagebutton")
            {
                return UIElementType.Text;
            }

            return UIElementType.None;
        }

        // http://msdn.microsoft.com/en-us/library/windows/desktop/ee671591(v=vs.85).aspx
        public static UIElementType GetUIAutomationUIElementType(string role, int tableRow, int tableCol)
        {
            if (string.IsNullOrWhiteSpace(role))
            {
                return UIElementType.None;
            }

            role = role.ToLowerInvariant();
            // Only the 'edit' control type and grid items are recognized; other control types
            // return None.
            if (role == "edit")
            {
                return UIElementType.InputBox;
            }

            // A cell needs both grid coordinates above zero, so an item at row 2, column 0 returns
            // None.
            if (role == "item" && tableRow > 0 && tableCol > 0)
            {
                return UIElementType.Cell;
            }

            return UIElementType.None;
        }

        /// <summary>
        /// Classifies by the SAP GUI component type name; aastate matters only for the two text
        /// field types.
        /// </summary>
        public static UIElementType GetSAPUIElementType(string aastate, string type)
        {
            if (string.IsNullOrWhiteSpace(type))
            {
                return UIElementType.None;
            }

            type = type.ToLowerInvariant();
            if (type == "guicheckbox")
            {
                return UIElementType.CheckBox;
            }

            if (type == "guictextfield" || type == "guitextfield")
            {
                // A non-null aastate without 'editable' (in any case) makes the text field Text;
                // one that contains it gives InputBox.
                if (aastate?.IndexOf("editable", StringComparison.OrdinalIgnoreCase) != -1)
                {
                    return UIElementType.InputBox;
                }

                return UIElementType.Text;
            }

            if (type == "guipasswordfield")
            {
                return UIElementType.InputBoxPassword;
            }

            if (type == "guitextedit" || type == "guiokcodefield")
            {
                return UIElementType.InputBox;
            }

            // A tab strip is reported as DropDown, not as TabPageContainer.
            if (type == "guicombobox" || type == "guitabstrip")
            {
                return UIElementType.DropDown;
            }

            if (type == "guilabel")
            {
                return UIElementType.Text;
            }

            if (type == "guibox")
            {
                return UIElementType.Container; // inaccurate since GuiBox could mean a Group or a Table element
            }

            if (type == "guibutton")
            {
                return UIElementType.Button;
            }

            if (type == "guitoolbar" || type == "guititlebar")
            {
                return UIElementType.Toolbar;
            }

            // Trees count as Container, while their nodes count as ListItem below.
            if (type == "guiuserarea" || type == "guitree")
            {
                return UIElementType.Container;
            }

            if (type == "guitablecontrol")
            {
                return UIElementType.Table;
            }

            if (type == "guitreenode")
            {
                return UIElementType.ListItem;
            }

            return UIElementType.None;
        }

        /// <summary>
        /// True when aaState contains 'protected' in any case, for example 'focusable, protected';
        /// null or blank gives false.
        /// </summary>
        private static bool IsProtected(string aaState)
        {
            return !string.IsNullOrWhiteSpace(aaState) &&
                   aaState.IndexOf("protected", System.StringComparison.OrdinalIgnoreCase) != -1;
        }
    }
}
