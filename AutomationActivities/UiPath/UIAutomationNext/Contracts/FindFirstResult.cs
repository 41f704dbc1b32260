namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// What a search for the first element of a selector found: the elements that match it, or,
    /// when none does, the elements that come closest.
    /// </summary>
    internal class FindFirstResult
    {
        public IUiNodeElementMatch[] Matches { get; set; }

        public IUiNodeElementMatch[] ClosestMatches { get; set; }
    }
}
