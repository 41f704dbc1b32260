/*
 * Hover needs only the inherited interaction-mode check, so no override of the protected Validate
 * is added.
 */
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

internal class HoverValidator : TargetWithInputModeValidator
{
    public HoverValidator(ISelectorService selectorService) : base(selectorService)
    {
    }
}
