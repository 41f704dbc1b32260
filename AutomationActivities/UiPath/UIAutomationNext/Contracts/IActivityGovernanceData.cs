using System.Activities;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// What an activity is about to act on, handed to the runtime governance rules before it acts.
    /// </summary>
    public interface IActivityGovernanceData
    {
        Activity Activity { get; }
    }
}
