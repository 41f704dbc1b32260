using System;
using System.Reflection;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.UIAutomationNext.Attributes;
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

    /// <summary>
    /// The kind of activity that the type declares; none for a type that declares no kind.
    /// </summary>
    public static SelectionActivityType ToSelectionActivityType(this Type activityType) =>
        activityType?.GetCustomAttribute<ActivityTypeAttribute>()?.ActivityType ?? default;

    /// <summary>
    /// The activities whose target, once found, may be narrowed to the element that computer
    /// vision sees at its place: the ones that act on a control.
    /// </summary>
    public static bool IsNodeInferSupported(this SelectionActivityType activityType) =>
        activityType is SelectionActivityType.Click or SelectionActivityType.Check or SelectionActivityType.TypeInto
            or SelectionActivityType.SelectItem or SelectionActivityType.Hover;

    /// <summary>
    /// What the element at a point is looked for: its text, an item to select, or the element.
    /// </summary>
    public static SelectionElementPurpose GetElementPurpose(this SelectionActivityType activityType) =>
        activityType switch
        {
            SelectionActivityType.GetText => SelectionElementPurpose.GetText,
            SelectionActivityType.SelectItem => SelectionElementPurpose.SelectItem,
            _ => SelectionElementPurpose.Default
        };
}
