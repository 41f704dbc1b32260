using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// The runtime's registry makes it for a robot; the designers' registry replaces it with the
    /// design host's.
    /// </summary>
    internal class EnvironmentExecutionService : IEnvironmentExecutionService
    {
        public EnvironmentExecutionService(bool isRuntime)
        {
            IsRuntime = isRuntime;
        }

        public bool IsRuntime { get; }

        public bool IsBrowser => PlatformInfo.Instance.IsBrowser;
    }
}
