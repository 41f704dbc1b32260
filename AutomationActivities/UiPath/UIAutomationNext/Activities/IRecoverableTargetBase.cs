using System.Activities;

using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities
{
    /// <summary>
    /// Implemented for activities that saves recovery information
    /// </summary>
    internal interface IRecoverableTargetBase
    {
        /// <summary>
        /// Gets or sets the <see cref="RecoveryInfo"/> data 
        /// </summary>
        /// <remarks>
        /// This is used in runtime for A4RRuntimeGovernance
        /// </remarks>
        RecoveryInfo RecoveryInfo { get; set; }

        /// <summary>
        /// Chooses at runtime how the healing agent behaves for this activity.
        /// </summary>
        InArgument<NChildHealingAgentBehavior> HealingAgentBehavior { get; set; }
    }
}
