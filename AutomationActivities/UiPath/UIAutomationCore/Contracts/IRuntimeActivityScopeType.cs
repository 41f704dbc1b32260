namespace UiPath.UIAutomationCore.Contracts
{
    /// <summary>
    /// An element that a scope handed to its children, which knows what kind of scope it came from.
    /// </summary>
    public interface IRuntimeActivityScopeType
    {
        /// <summary>
        /// Null when the element did not come from a scope.
        /// </summary>
        ActivityScopeType? ScopeType { get; set; }
    }
}
