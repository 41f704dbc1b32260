namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Tells whether the package runs in a robot, executing workflows, or in the design host.
    /// </summary>
    public interface IEnvironmentExecutionService
    {
        bool IsRuntime { get; }

        /// <summary>
        /// The design host runs in a browser (the web designer) rather than on the desktop.
        /// </summary>
        bool IsBrowser { get; }
    }
}
