namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// An activity that opens or attaches to an application, in whose window its children act.
    /// </summary>
    public interface IApplicationCard
    {
        string DisplayName { get; }
    }
}
