using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models.ActivityActions;

namespace UiPath.UIAutomationNext.Activities.Extensions;

internal static class ActivityActionServiceExtensions
{
    /// <summary>
    /// Carries out one prompt action on the node with the action service, then waits the delay
    /// after it. The parameter is the text typed, the item selected, the address opened or the
    /// scroll direction ("up" scrolls up); a text read is the response's result. Wait pauses for the
    /// timeout; Finish and None do nothing.
    /// </summary>
    public static async Task<PromptSingleActionResponse> ExecutePromptActionAsync(
        this IActivityActionService service, IUiNodeX targetNode, PromptActionOptions options, CancellationToken token)
    {
        // data stays null for Wait, Finish, None and any type with no case, and result is set only
        // by GetText. So the response carries nulls for those types.
        IActivityData data = null;
        object result = null;
        // A null Parameter gives null text. For MouseScroll, null and any word but "up" (in any
        // case) scroll down.
        var text = options.Parameter?.ToString();
        switch (options.ActionType)
        {
            case PromptActionType.Click:
            case PromptActionType.DoubleClick:
                // Click and DoubleClick share this case and differ only in ClickType. The button
                // is always the left one.
                var click = new ClickData
                {
                    NodeX = targetNode, Timeout = options.Timeout, InputMethod = options.InputMethod,
                    MouseButton = NMouseButton.LeftButton,
                    ClickType = options.ActionType == PromptActionType.DoubleClick ? NClickType.Double : NClickType.Single,
                    OffsetPosition = options.MousePosition, OffsetX = options.OffsetX, OffsetY = options.OffsetY,
                };
                data = click;
                await service.ClickAsync(click, token);
                break;
            case PromptActionType.Hover:
                var hover = new HoverData
                {
                    NodeX = targetNode, Timeout = options.Timeout, InputMethod = options.InputMethod,
                    OffsetPosition = options.MousePosition, OffsetX = options.OffsetX, OffsetY = options.OffsetY,
                };
                data = hover;
                await service.HoverAsync(hover, token);
                break;
            case PromptActionType.TypeInto:
                var typeInto = new TypeIntoData
                {
                    NodeX = targetNode, Timeout = options.Timeout, InputMethod = options.InputMethod,
                    Text = text, EmptyFieldMode = options.EmptyFieldMode,
                };
                data = typeInto;
                await service.TypeIntoAsync(typeInto, token);
                break;
            case PromptActionType.SelectItem:
                var selectItem = new SelectItemData { NodeX = targetNode, Timeout = options.Timeout, Item = text };
                data = selectItem;
                await service.SelectItemAsync(selectItem, token);
                break;
            case PromptActionType.Check:
                // Toggle flips the current state, so running the same Check twice restores it.
                var check = new CheckData { NodeX = targetNode, Timeout = options.Timeout, CheckType = NCheckType.Toggle };
                data = check;
                await service.CheckAsync(check, token);
                break;
            case PromptActionType.Highlight:
                // Highlight takes the timeout as how long it shows, not as a limit on finding the
                // element.
                var highlight = new HighlightData { NodeX = targetNode, Duration = options.Timeout };
                data = highlight;
                await service.HighlightAsync(highlight, token);
                break;
            case PromptActionType.GetText:
                var getText = new GetTextData { NodeX = targetNode, Timeout = options.Timeout };
                data = getText;
                result = await service.GetTextAsync(getText, token);
                break;
            case PromptActionType.MouseScroll:
                var scroll = new MouseScrollData
                {
                    NodeX = targetNode, Timeout = options.Timeout, InputMethod = options.InputMethod,
                    Direction = string.Equals(text, "up", StringComparison.OrdinalIgnoreCase) ? NScrollDirection.Up : NScrollDirection.Down,
                    MovementUnits = options.MouseScrollEvents,
                    OffsetPosition = options.MousePosition, OffsetX = options.OffsetX, OffsetY = options.OffsetY,
                };
                data = scroll;
                await service.MouseScrollAsync(scroll, token);
                break;
            case PromptActionType.NavigateBrowser:
            case PromptActionType.GoToUrl:
                // NavigateBrowser and GoToUrl both open the parameter text as the address.
                var goToUrl = new GoToUrlData { NodeX = targetNode, Timeout = options.Timeout, Url = text };
                data = goToUrl;
                await service.GoToUrlAsync(goToUrl, token);
                break;
            case PromptActionType.Wait:
                // Cancelling the token ends this wait with an exception instead of a response.
                await Task.Delay(options.Timeout, token);
                break;
        }

        // Zero or less skips the pause. The pause follows every action type, Wait and None
        // included. Cancelling during it throws, even though the action already ran.
        if (options.DelayAfterMs > 0)
        {
            await Task.Delay(options.DelayAfterMs, token);
        }

        return new PromptSingleActionResponse
        {
            ActionType = options.ActionType,
            ExecutionActionData = data,
            ExecutionActionResult = result,
        };
    }
}
