/*
 * Click settings, where a null InputMethod leaves the interaction mode unset.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Contracts.Models;

public class ClickOptions
{
    public NInteractionMode? InputMethod { get; init; }
}
