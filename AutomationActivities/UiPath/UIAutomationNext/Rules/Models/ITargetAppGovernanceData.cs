using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Rules.Models
{
    /// <summary>
    /// The application that an application card is about to open or attach to.
    /// </summary>
    public interface ITargetAppGovernanceData : IActivityGovernanceData
    {
        string Selector { get; }

        string FilePath { get; }

        string Url { get; }

        NBrowserType BrowserType { get; }
    }
}
