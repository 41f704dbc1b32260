namespace UiPath.UIAutomationNext.Activities.Design.Properties
{
    /// <summary>
    /// The package's strings under the name the designers read them by.
    /// </summary>
    internal class UiPath_UIAutomationNext : global::UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext
    {
    }
}
