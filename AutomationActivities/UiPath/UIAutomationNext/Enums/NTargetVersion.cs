namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// The format version of a target, by the release that introduced it.
    /// </summary>
    public enum NTargetVersion
    {
        V20222,
        V3,
    }
}
