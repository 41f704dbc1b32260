namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Governance data that names its activity when it has no activity object.
    /// </summary>
    public interface IActivityInfoGovernanceData : IActivityGovernanceData
    {
        string DisplayName { get; }
    }
}
