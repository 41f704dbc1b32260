using UiPath.Shared.Anchor2.AutoAnchor.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Enums
{
    internal static class UIElementTypeExtensions
    {
        /// <summary>
        /// Collapses recorder element types into anchor categories. Any type not listed falls back
        /// to Visual.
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

                // Dropdowns and password boxes are anchored like ordinary input fields.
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

                default:
                    return AutoAnchorElementType.Visual;
            }
        }

        /// <summary>
        /// Picks the default activity recorded for an element. Anything not listed is treated as a
        /// click.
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

                default:
                    return SelectionActivityType.Click;
            }
        }
    }
}
