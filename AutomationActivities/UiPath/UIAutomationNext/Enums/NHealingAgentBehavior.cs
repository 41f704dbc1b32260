namespace UiPath.UIAutomationNext.Enums
{
    public enum NHealingAgentBehavior
    {
        /// <summary>
        /// Default is 0, the behavior when none is set.
        /// </summary>
        Default,
        Enabled,
        AnalyzeOnly,
        DoNotUpdateTarget,
        Inherit,
    }
}
