namespace UiPath.UIAutomationNext.Enums
{
    public enum NClickType
    {
        Single,
        Double,
        Down,
        Up,
        /// <summary>
        /// Simple, SingleClick and Click all equal Single; ClickType_DoubleClick equals Double.
        /// </summary>
        Simple = Single,
        SingleClick = Single,
        Click = Single,
        ClickType_DoubleClick = Double,
    }
}
