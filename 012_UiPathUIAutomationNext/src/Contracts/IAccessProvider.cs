namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// The robot's access to Orchestrator, for the activities' calls to its services.
    /// </summary>
    public interface IAccessProvider
    {
    }
}
