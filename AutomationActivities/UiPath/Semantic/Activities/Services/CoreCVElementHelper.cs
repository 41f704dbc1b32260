using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Services
{
    /// <summary>
    /// The categories of computer vision detections that stand for a control of their own (a
    /// button, a box to tick or fill, a drop-down, an icon, an image or a table) and the element
    /// type each gives the page element it falls on.
    /// </summary>
    internal static class CoreCVElementHelper
    {
        public static bool IsCoreCVElement(VisionCategoryType categoryType) => categoryType is
            VisionCategoryType.Button or VisionCategoryType.CloseOrMinimizeButton or
            VisionCategoryType.Checkbox or VisionCategoryType.CheckBoxRadio or
            VisionCategoryType.RadioButton or VisionCategoryType.Radio or
            VisionCategoryType.InputBox or VisionCategoryType.Select or
            VisionCategoryType.Icon or VisionCategoryType.Image or VisionCategoryType.Table;

        public static UIElementType ToUIElementType(this VisionCategoryType categoryType) => categoryType switch
        {
            VisionCategoryType.Button or VisionCategoryType.CloseOrMinimizeButton => UIElementType.Button,
            VisionCategoryType.Checkbox or VisionCategoryType.CheckBoxRadio => UIElementType.CheckBox,
            VisionCategoryType.RadioButton or VisionCategoryType.Radio => UIElementType.RadioButton,
            VisionCategoryType.InputBox => UIElementType.Input,
            VisionCategoryType.Select => UIElementType.ComboBox,
            VisionCategoryType.Icon or VisionCategoryType.Caret => UIElementType.Icon,
            VisionCategoryType.Image => UIElementType.Image,
            VisionCategoryType.Table => UIElementType.DataGrid,
            VisionCategoryType.Label or VisionCategoryType.OCR or VisionCategoryType.BlurText => UIElementType.Text,
            VisionCategoryType.Shadow => UIElementType.Shadow,
            _ => UIElementType.Unknown
        };
    }
}
