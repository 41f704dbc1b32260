namespace UiPath.UIAutomationNext.Activities
{
    public enum NChildHealingAgentBehavior
    {
        /// <summary>
        /// ResolveFromParent is the first member, so it is the default value of this enum.
        /// </summary>
        ResolveFromParent,
        Enabled,
        AnalyzeOnly,
        DoNotUpdateTarget,
        DisableHealingAgent,
    }
}
