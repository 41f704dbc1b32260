using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Rules
{
    /// <summary>
    /// The application that the healing agent's governance checks before it acts on it.
    /// </summary>
    public interface IA4RGovernanceData : IActivityGovernanceData
    {
        string Selector { get; }

        string FilePath { get; }

        string Url { get; }

        NBrowserType BrowserType { get; }
    }
}
