/*
 * Runs a natural-language UI task through one of two agent services, picked by the task data's
 * agent type. For Wingman, the task goes to the prompt-to-action service as one looping prompt.
 * When debug logging is on, the whole response is written to a JSON file, and the result text
 * comes from the last loop iteration that produced actions. Any other agent type goes to the
 * computer-use service and yields no result. Both paths run on a thread-pool task tied to the
 * caller's cancellation token.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.Semantic.Activities.Contracts.Services;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Activities.Contracts;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Services;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.UIAutomationNext.Activities.Services;

internal class UITaskService(
    IComputerUseService computerUseService,
    IPromptToActionService promptToActionService,
    IFileSystemService fileSystemService,
    ITaggedLoggerFactory factory) : IUITaskService
{
    private readonly IComputerUseService _computerUseService = computerUseService;
    private readonly IPromptToActionService _promptToActionService = promptToActionService;
    private readonly IFileSystemService _fileSystemService = fileSystemService;
    private readonly ITaggedLogger _logger = factory.Create<UITaskService>();

    /// <summary>
    /// Task.Run moves the work off the calling thread; a token cancelled before the task starts
    /// stops it from running at all.
    /// </summary>
    public Task<UITaskResult?> ExecuteAsync(IUITaskData data, CancellationToken token) => Task.Run(async () =>
    {
        if (data.AgentType == NUITaskAgentType.Wingman)
        {
            return await ExecuteWithWingmanAsync(data, token);
        }

        await ExecuteWithComputerUseAsync(data, token);
        // The computer-use path produces no output text, so callers get a null result for it.
        return null;
    }, token);

    private async Task<UITaskResult?> ExecuteWithWingmanAsync(IUITaskData data, CancellationToken token)
    {
        var promptRequest = new PromptToActionRequest
        {
            Consumer = "UIA",
            EnableHighlights = data.IsHighlightEnabled,
            Node = data.NodeX,
            Logger = data.Logger,
            LogLevel = data.LogLevel,
            InteractionMode = data.InputMethod.ToInteractionMode() ?? NInteractionMode.Simulated,
            IsContinueOnErrorEnabled = data.IsContinueOnErrorEnabled,
            CustomConfig = data.CustomConfig,
            Prompts = new[]
            {
                new PromptEntry
                {
                    // Loop execution lets the service run several iterations for this one prompt,
                    // and those iterations are inspected after the call.
                    EnableLoopExecution = true,
                    Prompt = data.Task,
                    PromptId = data.OperationId
                }
            }
        };
        var response  = await _promptToActionService.ExecuteAsync(promptRequest, token);
        // Only one prompt is sent, so the last response entry belongs to it; any null along the
        // chain ends with a null result.
        var entryResponse = response?.PromptResponses?.LastOrDefault();
        if (entryResponse?.Iterations == null)
        {
            return null;
        }
        
        // The dump happens before the iterations are filtered, so it is written even when no
        // result text follows.
        WriteExecutionToDisk(data, entryResponse);
        // Takes the highest LoopIteration among iterations with at least one action, or 0 if none
        // have any. For example, iterations 1, 2 and 3 with actions only in 1 and 2 give 2.
        var maxIteration = entryResponse.Iterations
                                        .Where(i => i.Actions.Count > 0)
                                        .MaxOrDefault(a => a.LoopIteration, 0);
        // If no iteration carries the chosen number, this is null and the method returns null; if
        // several share it, the first one wins.
        var lastSuccessful = entryResponse.Iterations.FirstOrDefault(a => a.LoopIteration == maxIteration);

        if (lastSuccessful?.Actions == null)
        {
            return null;
        }
        
        var result = lastSuccessful.Actions.Where(a => !string.IsNullOrWhiteSpace(a.OutputText))
                                   .Select(a => a.OutputText)
                                   .ToList();
            
        // For example, outputs "A", "  " and "B" give "A" and "B" on separate lines, while no
        // usable output gives null rather than an empty string.
        var resultStr = result.Count == 0 ? null : string.Join(Environment.NewLine, result);

        return new UITaskResult
        {
            Result = resultStr,
            ExecutionTrace = data.IsExecutionTraceEnabled ? entryResponse.ToJson(Formatting.None, true, true) : null
        };
    }

    private Task ExecuteWithComputerUseAsync(IUITaskData data, CancellationToken token)
    {
        var request = new ComputerUseRequest
        {
            WindowNode = data.NodeX,
            EnableHighlights = data.IsHighlightEnabled,
            InputMethod = data.InputMethod,
            OperationId = data.OperationId?.ToString(),
            Prompt = data.Task,
            Logger = data.Logger,
            LogLevel = data.LogLevel
        };

        return _computerUseService.ExecuteAsync(request, token);
    }

    private void WriteExecutionToDisk(IUITaskData data, object? toWrite)
    {
        // The file is written only when the logger exposes a debug channel.
        if (_logger.Debug is null || toWrite is null)
        {
            return;
        }
        
        var logFolder = Path.Combine(LogPaths.WindowsLogPath, "UITask");
        _fileSystemService.CreateDirectory(logFolder);
        // The operation id names the file, so each operation gets its own file in the UITask
        // folder.
        var filePath = Path.Combine(logFolder, $"{data.OperationId}.json");
        _fileSystemService.TryWriteAllText(filePath, toWrite.ToJson(Formatting.None, true, true));
    }
}
