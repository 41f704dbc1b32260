using System.Collections.Generic;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Contracts.Target;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// The outcome of a target validation: how each search step fared and the candidates that
    /// made a step ambiguous.
    /// </summary>
    internal interface IValidationResult
    {
        IReadOnlyCollection<IValidationSearchStep> Validations { get; }

        IReadOnlyCollection<TargetElementMatches<ITarget, TargetSearchSteps>> DuplicateMatches { get; }

        IReadOnlyCollection<ITargetStepSearchResult> AllMatches { get; }

        double Score { get; }

        SearchMessage Message { get; }
    }
}
