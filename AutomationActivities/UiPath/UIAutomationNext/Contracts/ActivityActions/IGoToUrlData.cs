namespace UiPath.UIAutomationNext.Contracts.ActivityActions
{
    /// <summary>
    /// The page that a browser tab is sent to.
    /// </summary>
    internal interface IGoToUrlData : IActivityData
    {
        string Url { get; }
    }
}
