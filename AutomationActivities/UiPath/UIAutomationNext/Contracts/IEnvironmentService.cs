namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Reads and writes the process's environment variables.
    /// </summary>
    public interface IEnvironmentService
    {
        bool TryGet(string name, out string value);

        bool TrySet(string name, string value);
    }
}
