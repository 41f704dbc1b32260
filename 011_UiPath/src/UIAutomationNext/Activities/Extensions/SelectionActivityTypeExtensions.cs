using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Extensions;

internal static class SelectionActivityTypeExtensions
{
    public static PromptActionType ToPromptActionType(this SelectionActivityType activityType)
    {
        // Only the listed kinds have a prompt counterpart; any other value, including kinds added
        // to SelectionActivityType later, maps to PromptActionType.None instead of throwing, so
        // callers must check for None before running the action.
        return activityType switch
        {
            SelectionActivityType.Click => PromptActionType.Click,
            SelectionActivityType.Check => PromptActionType.Check,
            SelectionActivityType.Highlight => PromptActionType.Highlight,
            SelectionActivityType.Hover => PromptActionType.Hover,
            SelectionActivityType.SelectItem => PromptActionType.SelectItem,
            SelectionActivityType.TypeInto => PromptActionType.TypeInto,
            SelectionActivityType.GetText => PromptActionType.GetText,
            SelectionActivityType.NavigateBrowser => PromptActionType.NavigateBrowser,
            SelectionActivityType.GoToUrl => PromptActionType.GoToUrl,
            SelectionActivityType.SetValue => PromptActionType.SetValue,
            SelectionActivityType.MouseScroll => PromptActionType.MouseScroll,
            _ => PromptActionType.None
        };
    }
}
