/*
 * Holds per-run state for filling a date into a calendar widget: the target Date, the widget node,
 * the detected CalendarWidget, and progress counters and flags. Input method, browser type,
 * debugger scope and target app are read through from the wrapped IExecutionContext.
 */
using System;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Calendar.Models;

internal class CWExecutionContext
{
    private readonly IExecutionContext _executionContext;

    public CWExecutionContext(IExecutionContext executionContext)
    {
        _executionContext = executionContext;
    }

    /// <summary>
    /// Settable, unlike Date and WidgetNode, so the detected widget can be replaced during a run.
    /// </summary>
    public CalendarWidget CalendarWidget { get; set; }

    public DateTime? Date { get; init; }

    public IUiNodeX WidgetNode { get; init; }

    public int ExecutionCount { get; set; }

    public CWTransitionAttempt CWTransitionAttempts { get; set; }

    public bool IsExecutionComplete { get; set; }

    public bool IsMonthsScreenExecutionRequired { get; set; }

    public InputMethod InputMethod => _executionContext.InputMethod;

    public NBrowserType BrowserType => _executionContext.BrowserType;

    public IBrowserDebuggerScope DebuggerScope => _executionContext.DebuggerScope;

    public IUiNodeX TargetApp => _executionContext.TargetApp;

    /// <summary>
    /// Each date part returns -1 when Date is null, a value that matches no real day, month or
    /// year.
    /// </summary>
    public int GetDay() => Date?.Day ?? -1;

    public int GetMonth() => Date?.Month ?? -1;

    public int GetYear() => Date?.Year ?? -1;
}
