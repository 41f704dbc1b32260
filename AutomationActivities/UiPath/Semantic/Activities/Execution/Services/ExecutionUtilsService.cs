/*
 * Execution helpers built on the driver services and the JS runner. FindWebItemAsync finds a web
 * element whose mark attribute equals a run id, searching under the target's frame parent.
 * TryGetFocusedInputInfoAsync polls the JS runner for the focused input. ExecuteWithRefreshAsync
 * reruns an action once after replacing the context's target with the node from GetFocusedNode.
 * WaitForAnimationAsync polls browser pages for running animations. TargetNode on the passed
 * context is the only context state written.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Execution.Services;

internal class ExecutionUtilsService : IExecutionUtilsService
{
    private const int WaitForAnimationTimeout = 5000;

    private readonly ITaggedLogger _logger;
    private readonly IDriverService _driverService;
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly ISemaJsRunnerService _jsRunner;

    public ExecutionUtilsService(IDriverAsyncService driverAsyncService, IDriverService driverService, ISemaJsRunnerService jsRunner,
        ITaggedLoggerFactory factory)
    {
        _driverService = driverService;
        _driverAsyncService = driverAsyncService;
        _jsRunner = jsRunner;
        factory.TryCreate("ExecutionUtilsService", out _logger);
    }

    public async Task<IUiNodeX?> FindWebItemAsync(IUiNodeX targetNode, string markAttribute, string? runId, CancellationToken token)
    {
        // A null or empty run id returns null before any search or timing starts.
        if (runId.IsNullOrEmpty())
        {
            return null;
        }

        var perfLogger = _logger.GetPerformanceLogger(nameof(FindWebItemAsync));
        perfLogger.StepStart(nameof(FindWebItemAsync));
        
        try
        {
            // For markAttribute "data-run" and runId "42" the selector is <webctrl
            // shadowhostid='*' data-run='42' />, sent with FindAll off.
            var searchSelector = new PartialSelectorData
            {
                Selector = $"<webctrl shadowhostid='*' {markAttribute}='{runId}' />",
                FindAll = false
            };
            
            // The search root is the node returned as the target's frame parent, not the target
            // itself.
            var parentNode = await _driverAsyncService.GetFrameParentAsync(targetNode);
            var exportedWebItems =
                await _driverAsyncService.MultiFindAsync(parentNode, new[] { searchSelector },
                    NWaitForReady.none, NElementVisibility.All, 0, token);

            perfLogger.Debug?.Write($"Finished searching for {markAttribute}.");
            
            if (exportedWebItems == null)
            {
                perfLogger.StepEnd("Search result is empty");
                return null;
            }

            // Only one selector was sent, so the first response belongs to it, and the first
            // match's node is the result.
            var response = exportedWebItems.Values.FirstOrDefault();
            if (response == null)
            {
                perfLogger.StepEnd("Response is null");
                return null;
            }

            var matches = response.Matches;
            if (matches.IsNullOrEmpty())
            {
                perfLogger.StepEnd("No matches found");
                return null;
            }

            perfLogger.StepEnd();
            return matches.Select(f => f.NodeX).FirstOrDefault();
        }
        finally
        {
            perfLogger.StepEnd();
        }
    }

    public async Task<WebInputInfo> TryGetFocusedInputInfoAsync(IUiNodeX targetNode, CancellationToken token)
    {
        const int delayInMs = 50;
        
        var perfLogger = _logger.GetPerformanceLogger(nameof(TryGetFocusedInputInfoAsync));
        perfLogger.StepStart(nameof(TryGetFocusedInputInfoAsync));
        
        try
        {
            var inputInfo = new WebInputInfo
            {
                Type = Enums.WebEditableElementType.Invalid,
                Value = string.Empty
            };
            
            // Catching the exception inside the lambda and flagging it ends the loop at once; it
            // is rethrown below as a new InvalidNodeException so a caller such as
            // ExecuteWithRefreshAsync can react to it.
            var isTargetNodeInvalid = false;
            await Retry<bool>.DoAsync(async () =>
                {
                    if (token.IsCancellationRequested)
                    {
                        return true;
                    }

                    try
                    {
                        inputInfo = await _jsRunner.GetFocusedInputInfo(targetNode);
                    }
                    catch (InvalidNodeException)
                    {
                        isTargetNodeInvalid = true;
                        return true;
                    }

                    // Any type other than Invalid counts as a found focused input and ends the
                    // polling.
                    return inputInfo.Type is not Enums.WebEditableElementType.Invalid;
                },
                delayInMs,
                0);
            
            if (isTargetNodeInvalid)
            {
                throw new InvalidNodeException();
            }

            // Cancellation ends the loop quietly inside the lambda and surfaces here as an
            // OperationCanceledException.
            token.ThrowIfCancellationRequested();
            return inputInfo;
        }
        finally
        {
            perfLogger.StepEnd(nameof(TryGetFocusedInputInfoAsync));
        }
    }

    public async Task<T> ExecuteWithRefreshAsync<T>(IExecutionContext context, Func<Task<T>> func)
    {
        // func runs at most twice: a second InvalidNodeException, or any other exception,
        // propagates to the caller.
        try
        {
            return await func();
        }
        catch (InvalidNodeException)
        {
            _logger?.Debug?.Write("Target node is invalid. Refreshing from focus.");
            // For the rerun to act on the refreshed node, func must read context.TargetNode when
            // it runs rather than use a value captured earlier.
            context.TargetNode = GetFocusedNode(context);
            return await func();
        }
    }
    
    /// <summary>
    /// Wraps the action so the generic overload's refresh-and-rerun logic applies; the inner
    /// completed Task it yields is discarded, and callers only await the returned task.
    /// </summary>
    public Task ExecuteWithRefreshAsync(IExecutionContext context, Func<Task> func) => ExecuteWithRefreshAsync(context, async () =>
    {
        await func();
        return Task.CompletedTask;
    });

    public async Task<bool> WaitForAnimationAsync(IExecutionContext context, DateTime animationStartTimeUTC, CancellationToken token)
    {
        // Desktop targets are never checked and always report false.
        if (!context.IsBrowser)
        {
            return false;
        }

        try
        {
            // The lambda reports true once no animation is detected or on cancellation; the values
            // 5000, 0 and 5 go to Retry, and its result becomes the answer.
            var isAnimationFinished = await Retry<bool>.DoAsync(async () =>
                {
                    if (token.IsCancellationRequested)
                    {
                        return true;
                    }

                    var hasAnimation = await _jsRunner.HasAnimationAsync(context.TargetApp, animationStartTimeUTC);
                    if (hasAnimation)
                    {
                        _logger.Debug?.Write("Animation detected. Waiting for animation to finish.");
                        return false;
                    }

                    _logger.Debug?.Write("No animation detected.");
                    return true;
                },
                WaitForAnimationTimeout,
                0, 5);
            
            // A cancelled wait reports false even though the lambda returned true to stop.
            if (token.IsCancellationRequested)
            {
                return false;
            }
            
            return isAnimationFinished;
        }
        catch (Exception e)
        {
            _logger.Exception(e);
            return false;
        }
    }

    public IUiNodeX GetFocusedNode(IExecutionContext context)
    {
        // Desktop apps ask the driver for the focused node with no scope, while browsers look for
        // focus inside TargetApp.
        if (!context.IsBrowser)
        {
            return _driverService.GetFocusedNode();
        }

        return _driverService.GetFocusedNodeInTarget(context.TargetApp);
    }
}
