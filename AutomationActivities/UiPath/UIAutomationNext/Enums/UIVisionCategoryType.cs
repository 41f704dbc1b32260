namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// What computer vision took a target for: one of the categories it detects, or the window,
    /// a text, a template image, or an OCR column offset.
    /// </summary>
    public enum UIVisionCategoryType
    {
        Unknown,
        Window,
        Button,
        Checkbox,
        RadioButton,
        InputBox,
        Select,
        Icon,
        Image,
        Label,
        Table,
        Text,
        Template,
        ColumnCoordinateOffsetOCR,
    }
}
