/*
 * Converts a UI element type into the other classifications the selection code uses: an
 * auto-anchor element kind, a default activity, whether the element takes input, a semantic
 * element kind, and a taxonomy name. Each conversion is a fixed switch and keeps no state. Every
 * type that a switch does not list falls to that switch's default: Visual, Click, false and Div.
 */
using UiPath.Shared.Anchor2.AutoAnchor.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Enums
{
    internal static class UIElementTypeExtensions
    {
        /// <summary>
        /// The taxonomy of a repository element is the name of its element type.
        /// </summary>
        public static string ToTaxonomyType(this UIElementType elementType) => elementType.ToString();

        /// <summary>
        /// Several element types can share one anchor kind. Types with no matching anchor kind are
        /// treated as plain visual elements.
        /// </summary>
        public static AutoAnchorElementType ToAutoAnchorElementType(this UIElementType elementType)
        {
            switch (elementType)
            {
                case UIElementType.Icon:
                    return AutoAnchorElementType.Icon;

                case UIElementType.ArrowButton:
                    return AutoAnchorElementType.ArrowButton;

                case UIElementType.Button:
                    return AutoAnchorElementType.Button;

                case UIElementType.CheckBox:
                    return AutoAnchorElementType.CheckBox;

                // Text inputs, drop-downs and password inputs all become the same input-field
                // anchor kind.
                case UIElementType.InputBox:
                case UIElementType.DropDown:
                case UIElementType.InputBoxPassword:
                    return AutoAnchorElementType.InputField;

                case UIElementType.RadioButton:
                    return AutoAnchorElementType.RadioButton;

                case UIElementType.Text:
                    return AutoAnchorElementType.Text;

                case UIElementType.Cell:
                    return AutoAnchorElementType.TableCell;

                // Every unlisted type, such as Image or List, becomes Visual.
                default:
                    return AutoAnchorElementType.Visual;
            }
        }

        /// <summary>
        /// Suggests the activity that fits an element. For example, a password box gives TypeInto
        /// and a drop-down gives SelectItem.
        /// </summary>
        public static SelectionActivityType ToActivityType(this UIElementType elementType)
        {
            switch (elementType)
            {
                case UIElementType.InputBox:
                case UIElementType.InputBoxPassword:
                    return SelectionActivityType.TypeInto;

                case UIElementType.CheckBox:
                    return SelectionActivityType.Check;

                case UIElementType.DropDown:
                    return SelectionActivityType.SelectItem;

                // Every other type, including Button and Text, defaults to Click.
                default:
                    return SelectionActivityType.Click;
            }
        }

        /// <summary>
        /// Whether the element takes a value from the user: a text, a choice or a date.
        /// </summary>
        public static bool IsInputElement(this UIElementType elementType)
        {
            // Button, Text, Label and every type not listed here return false.
            switch (elementType)
            {
                case UIElementType.Input:
                case UIElementType.InputBoxPassword:
                case UIElementType.Password:
                case UIElementType.TextBox:
                case UIElementType.TextArea:
                case UIElementType.Edit:
                case UIElementType.Date:
                case UIElementType.Time:
                case UIElementType.DateTime:
                case UIElementType.CheckBox:
                case UIElementType.Radio:
                case UIElementType.RadioButtonGroup:
                case UIElementType.DropDown:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Names an element's kind as the semantic activities describe a screen. Any type not
        /// listed is a plain division.
        /// </summary>
        public static NSemanticElementType ToSemanticElementType(this UIElementType elementType)
        {
            switch (elementType)
            {
                // ArrowButton is grouped with Button, just as both have their own anchor kinds
                // above.
                case UIElementType.Button:
                case UIElementType.ArrowButton:
                    return NSemanticElementType.Button;

                case UIElementType.CheckBox:
                    return NSemanticElementType.Checkbox;

                case UIElementType.DropDown:
                    return NSemanticElementType.Dropdown;

                case UIElementType.Radio:
                    return NSemanticElementType.RadioButton;

                case UIElementType.RadioButtonGroup:
                    return NSemanticElementType.RadioGroup;

                case UIElementType.Input:
                case UIElementType.TextBox:
                case UIElementType.TextArea:
                case UIElementType.Edit:
                    return NSemanticElementType.TextBox;

                case UIElementType.InputBoxPassword:
                case UIElementType.Password:
                    return NSemanticElementType.Password;

                case UIElementType.Date:
                case UIElementType.Time:
                case UIElementType.DateTime:
                    return NSemanticElementType.DateTime;

                // Images and icons share one semantic kind.
                case UIElementType.Image:
                case UIElementType.Icon:
                    return NSemanticElementType.Img;

                case UIElementType.Text:
                case UIElementType.Label:
                case UIElementType.TextBlock:
                    return NSemanticElementType.Text;

                case UIElementType.Container:
                case UIElementType.Group:
                    return NSemanticElementType.Container;

                // For example, a List, a Table or a Cell becomes Div.
                default:
                    return NSemanticElementType.Div;
            }
        }
    }
}
