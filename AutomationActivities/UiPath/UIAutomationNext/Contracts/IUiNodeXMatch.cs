namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// A node found by a search, with its match score.
    /// </summary>
    internal interface IUiNodeXMatch
    {
        IUiNodeX NodeX { get; }

        double Score { get; }
    }
}
