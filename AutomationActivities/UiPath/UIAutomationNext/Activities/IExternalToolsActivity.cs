/*
 * Activities that report, read-only, whether external tools are disabled.
 */
namespace UiPath.UIAutomationNext.Activities
{
    internal interface IExternalToolsActivity
    {
        bool DisableExternalTools { get; }
    }
}
