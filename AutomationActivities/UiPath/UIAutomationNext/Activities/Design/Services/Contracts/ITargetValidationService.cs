/*
 * Validates a context asynchronously and cancellably, producing a validation result.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface ITargetValidationService : IService
{
    Task<IValidationResult> ValidateAsync(IValidationContext context, CancellationToken token);
}
