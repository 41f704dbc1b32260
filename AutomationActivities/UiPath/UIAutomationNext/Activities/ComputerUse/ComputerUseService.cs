using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Activities.Contracts;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities.ComputerUse;

/// <summary>
/// Runs a computer-use task on a window: the prompt and the window's screenshot go to the agent
/// over a new connection; each action that the agent answers with is done on the window, at the
/// agent's point in the screenshot, and answered with the window's next screenshot, until the
/// agent answers with no action.
/// </summary>
internal class ComputerUseService : IComputerUseService
{
    private readonly IActivityActionService _activityActionService;
    private readonly Func<IComputerUseConnectionClientService> _connectionFactory;
    private readonly ITaggedLogger _logger;

    public ComputerUseService(IActivityActionService activityActionService, IDriverService driverService, INodeScreenshotService nodeScreenshotService,
        IPlatformInfo platformInfo, IWin32Service win32Service, Func<IComputerUseConnectionClientService> connectionFactory, ITaggedLoggerFactory loggerFactory)
    {
        _activityActionService = activityActionService;
        _connectionFactory = connectionFactory;
        _logger = loggerFactory.Create<ComputerUseService>();
    }

    /// <summary>
    /// Returns every UI action done, each with the screenshot taken after it. Any failure leaves
    /// the loop, and the connection is still closed and then disposed.
    /// </summary>
    public async Task<ComputerUseResponse> ExecuteAsync(ComputerUseRequest request, CancellationToken token)
    {
        var done = new List<ComputerUseActionResponse>();
        using var connection = _connectionFactory();
        try
        {
            // The first message carries the prompt and a screenshot taken before any action. Later
            // messages carry only tool results.
            await SendAsync(connection, new { operation_id = request.OperationId, prompt = request.Prompt, image = await TakeScreenshotAsync(request, token) }, token);
            while (true)
            {
                // A reply of JSON null, or one with no next action, counts as no actions and ends
                // the loop. Malformed JSON throws.
                var response = JsonConvert.DeserializeObject<ComputerUseServerResponse>(await connection.ReceiveAsync(token));
                var actions = response?.NextAction?.Actions ?? Array.Empty<ComputerUseAction>();
                // Every action is logged before any is done, including those with no UI action.
                foreach (var action in actions)
                {
                    request.Log(action);
                }

                // Actions without a UI action are logged but never done, and they get no tool
                // result.
                var uiActions = actions.Where(action => action.UIAction != null).ToList();
                if (uiActions.Count == 0)
                {
                    break;
                }

                // Each result pairs an action's ToolId with its screenshot, in the order the
                // actions were done.
                var results = new List<object>();
                foreach (var action in uiActions)
                {
                    await ExecuteActionAsync(request, action.UIAction, token);
                    // Waits DelayAfterAction before each screenshot so the image shows the window
                    // after it reacts.
                    await Task.Delay(request.DelayAfterAction, token);
                    var image = await TakeScreenshotAsync(request, token);
                    done.Add(new ComputerUseActionResponse { UIAction = action.UIAction, ImageBase64 = image });
                    results.Add(new { id = action.ToolId, image });
                }

                await SendAsync(connection, new { operation_id = request.OperationId, tool_results = results }, token);
            }
        }
        finally
        {
            // CloseAsync only logs its own errors, so it cannot replace an exception that left the
            // loop.
            await connection.CloseAsync();
        }

        return new ComputerUseResponse { UIActions = done };
    }

    private static Task SendAsync(IComputerUseConnectionClientService connection, object message, CancellationToken token)
        => connection.SendAsync(JsonConvert.SerializeObject(message), token);

    private async Task<string> TakeScreenshotAsync(ComputerUseRequest request, CancellationToken token)
    {
        using var screenshot = await _activityActionService.TakeScreenshotAsync(new TakeScreenshotData
        {
            NodeX = request.WindowNode,
            ScreenshotMode = TakeScreenshotMode.Default,
            Mode = NFileNameMode.NoFile
        }, token);
        // Null when the service returns no screenshot or no image. The agent then receives a null
        // image.
        return screenshot?.Image?.ToBase64();
    }

    /// <summary>
    /// Points are offsets from the window's top left corner, as in its screenshot; keys, scrolls
    /// and text are typed into the window. A drag, a screenshot or an unknown action does nothing
    /// on the window.
    /// </summary>
    private Task ExecuteActionAsync(ComputerUseRequest request, ComputerUseUIAction action, CancellationToken token)
    {
        // An action without a point acts at (0, 0), the window's top left corner.
        var point = action.Point ?? default;
        switch (action.ActionType)
        {
            case ComputerUseUIActionType.MouseMove:
                return _activityActionService.HoverAsync(new HoverData
                {
                    NodeX = request.WindowNode,
                    InputMethod = request.InputMethod,
                    OffsetPosition = NPosition.TopLeft,
                    OffsetX = point.X,
                    OffsetY = point.Y
                }, token);
            // A double click uses the left button. Only right and middle clicks change the button.
            case ComputerUseUIActionType.LeftClick:
            case ComputerUseUIActionType.RightClick:
            case ComputerUseUIActionType.MiddleClick:
            case ComputerUseUIActionType.DoubleClick:
                return _activityActionService.ClickAsync(new ClickData
                {
                    NodeX = request.WindowNode,
                    InputMethod = request.InputMethod,
                    MouseButton = action.ActionType switch
                    {
                        ComputerUseUIActionType.RightClick => NMouseButton.Right,
                        ComputerUseUIActionType.MiddleClick => NMouseButton.Middle,
                        _ => NMouseButton.Left
                    },
                    ClickType = action.ActionType == ComputerUseUIActionType.DoubleClick ? NClickType.Double : NClickType.Single,
                    OffsetPosition = NPosition.TopLeft,
                    OffsetX = point.X,
                    OffsetY = point.Y
                }, token);
            // There is no click before and no emptying of the field, so the text is sent to the
            // window as it stands.
            case ComputerUseUIActionType.TypeInto:
            case ComputerUseUIActionType.Key:
            case ComputerUseUIActionType.ScrollUp:
            case ComputerUseUIActionType.ScrollDown:
                return _activityActionService.TypeIntoAsync(new TypeIntoData
                {
                    NodeX = request.WindowNode,
                    InputMethod = request.InputMethod,
                    Text = action.Text,
                    ClickBeforeMode = NClickMode.None,
                    EmptyFieldMode = NEmptyFieldMode.None
                }, token);
            default:
                _logger.Debug?.Write($"Computer-use action {action.RawAction} is not done on the window.");
                return Task.CompletedTask;
        }
    }
}
