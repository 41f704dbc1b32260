namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// What Check App State waits for.
    /// </summary>
    public enum NCheckStateMode
    {
        WaitAppear,

        WaitDisappear,
    }
}
