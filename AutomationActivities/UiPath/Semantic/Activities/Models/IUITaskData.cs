/*
 * UI task activity data: agent type, optional operation id, task text, an int timeout,
 * highlighting, logger, log level and trace settings, a continue-on-error flag and a custom
 * configuration.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Models;

internal interface IUITaskData : IInputMethodActivityData
{
    NUITaskAgentType AgentType { get; }
    Guid? OperationId { get; }
    string Task { get; }
    int Timeout { get; }
    bool IsHighlightEnabled { get; }
    ILogger Logger { get; }
    RuntimeLogLevel LogLevel { get; }
    bool IsExecutionTraceEnabled { get; }
    bool IsContinueOnErrorEnabled { get; }
    UITaskCustomConfig CustomConfig { get; }
}
