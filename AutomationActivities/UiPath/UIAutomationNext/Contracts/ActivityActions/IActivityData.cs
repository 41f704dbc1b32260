namespace UiPath.UIAutomationNext.Contracts.ActivityActions
{
    /// <summary>
    /// What an activity hands to the action that it runs on a UI element: itself, the element and
    /// how long the action may take, in milliseconds.
    /// </summary>
    public interface IActivityData : IActivityGovernanceData
    {
        IUiNodeX NodeX { get; set; }

        int Timeout { get; set; }
    }
}
