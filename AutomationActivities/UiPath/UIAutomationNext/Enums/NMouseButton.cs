namespace UiPath.UIAutomationNext.Enums
{
    public enum NMouseButton
    {
        Left,
        Right,
        Middle,
        /// <summary>
        /// LeftButton equals Left; both are 0, the default button.
        /// </summary>
        LeftButton = Left,
    }
}
