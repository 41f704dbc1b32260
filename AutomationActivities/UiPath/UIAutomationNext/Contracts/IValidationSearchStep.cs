using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// How one search step of a target or anchor fared in a validation.
    /// </summary>
    internal interface IValidationSearchStep
    {
        ITarget Target { get; }

        TargetSearchSteps SearchStep { get; }

        ValidationStatus Status { get; }
    }
}
