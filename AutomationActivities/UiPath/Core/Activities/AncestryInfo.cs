namespace UiPath.Core.Activities
{
    /// <summary>
    /// The ancestry of an element as the driver reads it: the element's parents, from the top-level
    /// window down.
    /// </summary>
    internal class AncestryInfo
    {
        public NodeInfo[] TopDownHierarchy { get; set; }
    }
}
