using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models
{
    internal class ValidationSearchStep : IValidationSearchStep
    {
        /// <summary>
        /// Immutable: to change a status, make a new step.
        /// </summary>
        public ValidationSearchStep(ITarget target, TargetSearchSteps searchStep, ValidationStatus status)
        {
            Target = target;
            SearchStep = searchStep;
            Status = status;
        }

        public ITarget Target { get; }

        public TargetSearchSteps SearchStep { get; }

        public ValidationStatus Status { get; }
    }
}
