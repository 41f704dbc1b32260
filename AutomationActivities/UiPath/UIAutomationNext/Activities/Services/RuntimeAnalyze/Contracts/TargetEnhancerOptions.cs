namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    /// <summary>
    /// Flags can be combined, so Regex | Variable (0x3) applies both.
    /// </summary>
    [Flags]
    internal enum TargetEnhancerOptions
    {
        /// <summary>
        /// Apply regex when improving the target
        /// </summary>
        Regex = 0x1,
        /// <summary>
        /// Apply variable when improving the target
        /// </summary>
        Variable = 0x2,
    }
}
