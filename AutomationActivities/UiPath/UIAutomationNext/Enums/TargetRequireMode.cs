namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// Whether an activity needs a target to act on.
    /// </summary>
    public enum TargetRequireMode
    {
        /// <summary>The activity acts on no element.</summary>
        None,

        /// <summary>Without a target or an input element, the activity acts on the element of its
        /// scope.</summary>
        Optional,

        /// <summary>The activity needs a target or an input element.</summary>
        AlwaysRequired,
    }
}
