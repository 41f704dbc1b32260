using System;

namespace UiPath.UIAutomationNext.Enums
{
    internal static class UIVisionCategoryTypeExtensions
    {
        /// <summary>
        /// The category of a detected element, by its name; OCR text is Text, and a category
        /// with no counterpart is Unknown.
        /// </summary>
        public static UIVisionCategoryType ToUIVisionCategoryType(this VisionCategoryType category) => category switch
        {
            VisionCategoryType.OCR or VisionCategoryType.BlurText => UIVisionCategoryType.Text,
            VisionCategoryType.CheckBoxRadio => UIVisionCategoryType.Checkbox,
            VisionCategoryType.Radio => UIVisionCategoryType.RadioButton,
            VisionCategoryType.CloseOrMinimizeButton => UIVisionCategoryType.Button,
            _ => ByName(category.ToString())
        };

        /// <summary>
        /// The category that computer vision would give an element of this type; Unknown when it
        /// has none.
        /// </summary>
        public static UIVisionCategoryType ToUIVisionCategoryType(this UIElementType elementType) => elementType switch
        {
            UIElementType.CheckBox => UIVisionCategoryType.Checkbox,
            UIElementType.Radio or UIElementType.RadioButton => UIVisionCategoryType.RadioButton,
            UIElementType.ArrowButton => UIVisionCategoryType.Button,
            UIElementType.TextBox or UIElementType.TextArea or UIElementType.Edit or UIElementType.Input
                or UIElementType.InputBoxPassword or UIElementType.Password => UIVisionCategoryType.InputBox,
            UIElementType.ComboBox or UIElementType.DropDown or UIElementType.SelectItem => UIVisionCategoryType.Select,
            UIElementType.TextBlock or UIElementType.PassiveText => UIVisionCategoryType.Text,
            _ => ByName(elementType.ToString())
        };

        private static UIVisionCategoryType ByName(string name) =>
            Enum.TryParse(name, out UIVisionCategoryType category) ? category : UIVisionCategoryType.Unknown;
    }
}
