namespace UiPath.UIAutomationNext.Models.ActivityActions
{
    /// <summary>
    /// The browser whose session data (cookies, storage) is read.
    /// </summary>
    internal class GetBrowserData : ActivityData
    {
    }
}
