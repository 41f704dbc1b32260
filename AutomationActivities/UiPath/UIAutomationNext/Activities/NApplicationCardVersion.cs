namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// Values are implicit (V2 = 0, V4_0 = 1); reordering members renumbers them.
    /// </summary>
    public enum NApplicationCardVersion
    {
        V2,
        V4_0,
    }
}
