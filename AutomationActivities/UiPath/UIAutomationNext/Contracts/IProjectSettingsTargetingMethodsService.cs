namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// The targeting methods that the project's settings turn on for new targets.
    /// </summary>
    internal interface IProjectSettingsTargetingMethodsService
    {
    }
}
