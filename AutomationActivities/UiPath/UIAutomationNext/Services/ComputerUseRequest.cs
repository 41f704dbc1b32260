/*
 * Holds the inputs for one computer-use operation: the window, the prompt, the input method, the
 * pause after each action and the logging settings. It also formats actions for the log. The
 * response types carry the returned UI actions, each with an optional base64 image.
 */
using System.Diagnostics;
using System.Drawing;

using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Services;

internal class ComputerUseRequest
{
    public string OperationId { get; init; }

    public IUiNodeX WindowNode { get; init; }

    public string Prompt { get; init; }

    public InputMethod InputMethod { get; init; }
    /// <summary>
    /// Defaults to 150 when not set in the initializer.
    /// </summary>
    public int DelayAfterAction { get; init; } = 150;
    public bool EnableHighlights { get; init; }
    public ILogger Logger { get; init; }
    public RuntimeLogLevel LogLevel { get; init; }

    public void Log(string message)
    {
        // Logs at Verbose whenever a logger is set; LogLevel is not checked here.
        Logger?.Log(message, TraceEventType.Verbose);
    }

    /// <summary>
    /// Skipped when there is no action or logger, or when LogLevel is None. For example, text "OK"
    /// with a point (10, 20) gives "Action: OK Type: &lt;type&gt;, Point: 10x20".
    /// </summary>
    public void Log(ComputerUseAction action)
    {
        if (action == null || Logger == null || LogLevel == RuntimeLogLevel.None) return;
        var text = string.Empty;
        if (!string.IsNullOrWhiteSpace(action.Text)) { text += " " + action.Text; }
        var UIAction = action.UIAction;
        if (UIAction != null)
        {
            text += $" Type: {UIAction.ActionType}";
            if (UIAction.Point is { } point) text += $", Point: {point.X}x{point.Y}";
            if (UIAction.RawText != null) text += $", Text: {UIAction.RawText}";
        }
        Log("Action:" + text);
    }
}

internal class ComputerUseResponse
{
    public IReadOnlyCollection<ComputerUseActionResponse> UIActions { get; init; }
}

internal class ComputerUseActionResponse
{
    public ComputerUseUIAction UIAction { get; init; }

    public string ImageBase64 { get; init; }
}
