namespace UiPath.UIAutomationNext.Enums
{
    public enum VisionCategoryType
    {
        /// <summary>
        /// Other is 0 and maps to Unknown, since no category shares its name.
        /// </summary>
        Other,
        Button,
        Checkbox,
        RadioButton,
        InputBox,
        Select,
        Icon,
        Image,
        Label,
        Table,
        OCR,
        BlurText,
        Shadow,
        Caret,
        CloseOrMinimizeButton,
        CheckBoxRadio,
        Radio,
    }
}
