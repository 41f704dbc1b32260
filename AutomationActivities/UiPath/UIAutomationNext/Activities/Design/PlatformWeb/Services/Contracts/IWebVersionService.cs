namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts
{
    /// <summary>
    /// Interface for the Web version service
    /// </summary>
    internal interface IWebVersionService
    {
        /// <summary>
        /// Gets the version of UiPath.Web
        /// </summary>
        string Version { get; }
    }
}
