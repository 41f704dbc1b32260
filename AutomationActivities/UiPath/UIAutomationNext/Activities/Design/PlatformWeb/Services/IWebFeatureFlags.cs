namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services
{
    /// <summary>
    /// The features that the web designer host switches on.
    /// </summary>
    internal interface IWebFeatureFlags
    {
        bool IsWingmanEnabled { get; }
    }
}
