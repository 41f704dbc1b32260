namespace UiPath.Shared.Orchestrator
{
    /// <summary>
    /// The robot's access to Orchestrator, for the activities' calls to its services.
    /// </summary>
    public interface IAccessProvider
    {
    }
}
