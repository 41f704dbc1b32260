namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// What Check does to a check box or radio button.
    /// </summary>
    public enum NCheckType
    {
        Check,

        Uncheck,

        Toggle,

        EnableIfChecked,
    }
}
