namespace UiPath.UIAutomationNext.Enums
{
    public enum NActivityVersion
    {
        /// <summary>
        /// UnSpecified is 0, the value of an activity whose version is unset.
        /// </summary>
        UnSpecified,
        Legacy,
        V1,
        V4,
    }
}
