using System.Collections.Generic;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.Target;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models
{
    internal class ValidationResult : IValidationResult
    {
        /// <summary>
        /// The combinations of search steps that find the target alone.
        /// </summary>
        public IReadOnlyList<TargetSearchStepKey<TargetSearchSteps>> ValidKeys { get; set; } = new TargetSearchStepKey<TargetSearchSteps>[0];

        /// <summary>
        /// The combinations of search steps that find more than one candidate.
        /// </summary>
        public IReadOnlyList<TargetSearchStepKey<TargetSearchSteps>> DuplicateKeys { get; set; } = new TargetSearchStepKey<TargetSearchSteps>[0];

        public IReadOnlyCollection<TargetElementMatches<ITarget, TargetSearchSteps>> DuplicateMatches { get; set; } = new TargetElementMatches<ITarget, TargetSearchSteps>[0];

        public IReadOnlyCollection<IValidationSearchStep> Validations { get; set; } = new IValidationSearchStep[0];

        /// <summary>
        /// How many combinations of search steps were expected to be tried.
        /// </summary>
        public int TotalKeyCount { get; set; }

        public IReadOnlyCollection<ITargetStepSearchResult> AllMatches { get; set; }

        public double Score { get; set; }

        public SearchMessage Message { get; set; }
    }
}
