/*
 * Adds no checks of its own; every rule comes from TargetWithInputModeValidator.
 */
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

internal class ClickValidator : TargetWithInputModeValidator
{
    public ClickValidator(ISelectorService selectorService) : base(selectorService)
    {
    }
}
