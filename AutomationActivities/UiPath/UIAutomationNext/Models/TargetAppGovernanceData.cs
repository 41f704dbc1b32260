using System.Activities;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Rules;
using UiPath.UIAutomationNext.Rules.Models;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// The application of an application card, as the governance rules check it.
    /// </summary>
    public class TargetAppGovernanceData : ITargetAppGovernanceData, IA4RGovernanceData
    {
        public Activity Activity { get; set; }

        public string Selector { get; set; }

        public string FilePath { get; set; }

        public string Url { get; set; }

        public NBrowserType BrowserType { get; set; }
    }
}
