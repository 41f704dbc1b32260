/*
 * Inputs for running a UI task: agent type, input method, task text, timeout, logging and trace
 * switches, and an optional custom config.
 */
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models.ActivityActions;
using Newtonsoft.Json;
using System;

namespace UiPath.Semantic.Activities.Models;

internal class UITaskData : ActivityData, IUITaskData
{
    public NUITaskAgentType AgentType { get; set; }

    public InputMethod InputMethod { get; set; }

    public Guid? OperationId { get; init; }

    public string Task { get; init; }

    public int Timeout { get; init; }

    public bool IsHighlightEnabled { get; init; }

    /// <summary>
    /// Excluded from JSON, so the logger object is never serialized along with the task.
    /// </summary>
    [JsonIgnore]
    public ILogger Logger { get; init; }

    public RuntimeLogLevel LogLevel { get; init; }

    public bool IsExecutionTraceEnabled { get; init; }

    public bool IsContinueOnErrorEnabled { get; set; }

    public UITaskCustomConfig CustomConfig { get; init; }
}
