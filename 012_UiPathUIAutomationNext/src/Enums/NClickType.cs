namespace UiPath.UIAutomationNext.Enums
{
    public enum NClickType
    {
        Single,
        Simple = Single,
        SingleClick = Single,
        Click = Single,
        ClickType_DoubleClick,
    }
}
