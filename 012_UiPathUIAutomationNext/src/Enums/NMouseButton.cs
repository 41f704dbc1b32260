namespace UiPath.UIAutomationNext.Enums
{
    public enum NMouseButton
    {
        Left,
        LeftButton = Left,
    }
}
