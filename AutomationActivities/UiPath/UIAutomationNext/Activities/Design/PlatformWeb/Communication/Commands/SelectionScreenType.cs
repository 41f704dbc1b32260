/*
 * Names the selection screen variant; Default is 0, so an unset value means Default.
 */
namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands
{
    internal enum SelectionScreenType
    {
        Default,
        ExtractData,
        ExtractNextLink,
        Recorder,
        Semantic,
        Highlights
    }
}
