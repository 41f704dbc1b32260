/*
 * Fills a browser date picker either by typing a formatted date into its input or by driving its
 * calendar popup. TryExecuteAsync sends a null date straight to the calendar path. Otherwise it
 * tries typing first, then calls the calendar path with flags saying whether detection is already
 * running and whether the popup still needs opening. The calendar path waits for in-page detection
 * to settle and asks the script runner for an expanded widget tagged with a fresh session id. It
 * then finds that node by a marker attribute and passes it to the calendar widget service.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Calendar.Models;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Calendar.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Execution.Services;

internal class ExecutionDatepickerService : IExecutionDatepickerService
{
    /// <summary>
    /// Attribute name whose value is the session id returned by GetExpandedCalendarWidget;
    /// FindWebItemAsync looks up the widget node by this attribute and that id.
    /// </summary>
    private const string CalendarWidgetMarkAttr = "data-uipath-calendar-widget";

    /// <summary>
    /// Milliseconds given to Retry while the script runner reports the widget as still rendering;
    /// if the slow-rendering check does not pass within it, the widget counts as not found.
    /// </summary>
    private const int GetExpandedDatepickerTimeout = 300;

    private readonly IExecutionCalendarWidgetService _executorCalendarWidgetService;
    private readonly IExecutionActionService _executionActionService;
    private readonly IExecutionUtilsService _executionUtilsService;
    private readonly ITaggedLogger _logger;
    private readonly IDriverBrowserService _driverBrowserService;
    private readonly ISemaJsRunnerService _jsRunner;
    private readonly IDriverService _driverService;
    private readonly Config _config;

    public ExecutionDatepickerService(
        IExecutionCalendarWidgetService executorCalendarWidgetService,
        IExecutionActionService executionActionService,
        IExecutionUtilsService executionUtilsService,
        IDriverService driverService,
        IDriverBrowserService driverBrowserService,
        IConfigService configService,
        ISemaJsRunnerService jsRunner,
        ITaggedLoggerFactory factory)
    {
        _executorCalendarWidgetService = executorCalendarWidgetService;
        _executionActionService = executionActionService;
        _executionUtilsService = executionUtilsService;
        _driverService = driverService;
        _driverBrowserService = driverBrowserService;
        _jsRunner = jsRunner;
        // Config is read once here, so the calendar loading timeouts used by
        // WaitForCalendarDetectionAsync stay fixed for the life of this instance.
        _config = configService.Get();
        factory.TryCreate(nameof(ExecutionDatepickerService), out _logger);
    }

    public async Task<bool> TryExecuteAsync(IExecutionContext context, DateTime? dateTime, CancellationToken token)
    {
        // A null date skips typing entirely and still opens and drives the calendar widget, whose
        // context then carries Date = null.
        return dateTime is null
            ? await TryExecuteCalendarWidgetAsync(
                context: context,
                checkIfAlreadyOpen: false,
                tryOpenIfItsNot: true,
                token: token)
            : await TryExecuteDatepickerUsingCalendarAsync(context, dateTime.Value, token);
    }

    private async Task<bool> TryExecuteDatepickerUsingCalendarAsync(
        IExecutionContext context,
        DateTime dateTime,
        CancellationToken token)
    {
        // Typing and calendar detection both rely on web-only script and DOM lookups, so
        // non-browser targets report failure immediately.
        if (!context.IsBrowser)
            return false;

        var perfLogger = _logger.GetPerformanceLogger(nameof(TryExecuteDatepickerUsingCalendarAsync));
        perfLogger.StepStart(nameof(TryExecuteDatepickerUsingCalendarAsync));
        try
        {
            var inputMethod = context.InputMethod;

            bool successfulByTyping = false;

            using (new WebRequestsMonitorScope(_driverBrowserService, context.TargetApp))
            {
                string dateTimeValue = string.Empty;

                // Typing is possible only when the target carries date format info and the date
                // can be formatted with it; dateTimeValue is the exact string typed and later
                // compared.
                var canExecuteByTyping = context.Matching.TargetElement.TryGetDateTimeInfo(out var dateTimeInfo)
                    && dateTimeInfo.FormatInfo != null
                    && DateTimeHelper.TryGetDateStringFromDateTime(
                        dateTime,
                        dateTimeInfo.FormatInfo,
                        out dateTimeValue);

                if (canExecuteByTyping)
                {
                    // Detection starts before the click because that click may already pop the
                    // calendar open; the calendar call below then gets checkIfAlreadyOpen = true
                    // and stops detection there.
                    await _jsRunner.TryStartWebDetection(context.TargetNode);

                    await _executionActionService.ClickAsync(context.TargetNode, inputMethod, token);

                    var inputInfo = await _executionUtilsService.ExecuteWithRefreshAsync(
                        context,
                        () => _executionUtilsService.TryGetFocusedInputInfoAsync(context.TargetNode, token)
                    );

                    // The first click may focus something other than a plain input, so one more
                    // click is tried before giving up on typing.
                    if (inputInfo.Type != WebEditableElementType.Input)
                    {
                        await _executionActionService.ClickAsync(context.TargetNode, inputMethod, token);
                        inputInfo = await _executionUtilsService.ExecuteWithRefreshAsync(
                            context,
                            () => _executionUtilsService.TryGetFocusedInputInfoAsync(context.TargetNode, token));
                    }

                    if (inputInfo.Type == WebEditableElementType.Input)
                    {
                        // Fallback point is 10,10 scaled for DPI from the top-left, with Y moved
                        // to the vertical middle when the size is known, e.g. a 40 px tall box
                        // gives Y = 20 while X keeps the scaled 10.
                        var fallbackClickPoint = _driverService.ScaleByDPI(context.TargetNode, 10, 10);
                        var size = _driverService.GetSize(context.TargetNode);
                        if (size.HasValue)
                            fallbackClickPoint.Y = size.Value.Height / 2;
                        
                        context.SemanticTargetValue = dateTimeValue;
                        await _executionActionService.TypeAsync(
                        context,
                        dateTimeValue,
                        TypeOptions.Overwrite,
                        clickPosition: NPosition.TopLeft,
                        fallbackClickPoint.X,
                        fallbackClickPoint.Y,
                        token);

                        inputInfo = await _executionUtilsService.ExecuteWithRefreshAsync(
                            context,
                            () => _executionUtilsService.TryGetFocusedInputInfoAsync(context.TargetNode, token));

                        // Typing counts as successful only if the focused input, re-read after
                        // typing, holds exactly the formatted string.
                        if (inputInfo.Value.Equals(dateTimeValue))
                            successfulByTyping = true;
                    }
                }

                // The widget call runs first, so even after successful typing an already open
                // popup is still driven; it opens the popup itself only when typing failed, and
                // the result is true if either route worked.
                return await TryExecuteCalendarWidgetAsync(
                    context: context,
                    dateTime: dateTime,
                    checkIfAlreadyOpen: canExecuteByTyping,
                    tryOpenIfItsNot: !successfulByTyping,
                    token: token) || successfulByTyping;
            }
        }
        finally
        {
            perfLogger.StepEnd(nameof(TryExecuteDatepickerUsingCalendarAsync));
        }
    }

    private async Task<bool> TryExecuteCalendarWidgetAsync(
        IExecutionContext context,
        DateTime? dateTime = null,
        bool checkIfAlreadyOpen = true,
        bool tryOpenIfItsNot = true,
        CancellationToken token = default)
    {
        var perfLogger = _logger.GetPerformanceLogger(nameof(TryExecuteCalendarWidgetAsync));
        perfLogger.StepStart(nameof(TryExecuteCalendarWidgetAsync));
        string calendarWidgetRunId = string.Empty;
        try
        {
            using (var webRequestMonitor = new WebRequestsMonitorScope(_driverBrowserService, context.TargetApp))
            {
                // Used when an earlier click may have opened the popup while detection was
                // running: wait for detection, read the widget, then stop detection.
                if (checkIfAlreadyOpen)
                {
                    await WaitForCalendarDetectionAsync(context, webRequestMonitor, token);

                    calendarWidgetRunId = await GetExpandedCalendarWidget(context.TargetNode);

                    await _jsRunner.TryStopWebDetection(context.TargetNode);
                }

                // Opening attempt: click the field, and if no widget appears, click near its
                // top-right corner and look again.
                if (tryOpenIfItsNot && calendarWidgetRunId.IsNullOrEmpty())
                {
                    await _jsRunner.TryStartWebDetection(context.TargetNode);

                    await _executionActionService.ClickAsync(context.TargetNode, context.InputMethod, token);

                    await _executionUtilsService.ExecuteWithRefreshAsync(context, 
                        () => WaitForCalendarDetectionAsync(context, webRequestMonitor, token));

                    calendarWidgetRunId = await GetExpandedCalendarWidget(context.TargetNode);

                    if (calendarWidgetRunId.IsNullOrEmpty())
                    {
                        // try click on calendar icon
                        Point offset = _driverService.ScaleByDPI(context.TargetNode, offsetX: -5, offsetY: 5);
                        // An offset of -5, +5 from the top-right corner, scaled for DPI, lands
                        // just inside the field's right edge.
                        await _executionActionService.ClickAsync(context.TargetNode, context.InputMethod, NPosition.TopRight, offset.X, offset.Y, token);
                    }

                    // Still empty here exactly when the icon click above ran, so this waits and
                    // looks again after that click.
                    if (calendarWidgetRunId.IsNullOrEmpty())
                    {
                        await _executionUtilsService.ExecuteWithRefreshAsync(context,
                            () => WaitForCalendarDetectionAsync(context, webRequestMonitor, token));

                        calendarWidgetRunId = await GetExpandedCalendarWidget(context.TargetNode);
                    }

                    // Detection is stopped whether or not a widget was found.
                    await _executionUtilsService.ExecuteWithRefreshAsync(context,
                            () => _jsRunner.TryStopWebDetection(context.TargetNode));
                }

                // Each exit after detection clears focus before returning, on both failure paths
                // and after the widget executes.
                if (calendarWidgetRunId.IsNullOrEmpty())
                {
                    await _executionActionService.TryClearFocusAsync(context, token);
                    ((IBaseLogger)perfLogger).Debug?.Write($"Unable to detect the date picker's calendar widget for {context.Matching.TargetIdentifier}.");
                    return false;
                }
                    
                // The run id is the session id given to the script runner; looking it up under
                // CalendarWidgetMarkAttr ties the node to that detection run.
                var detectedNode = await _executionUtilsService.FindWebItemAsync(
                    context.TargetNode,
                    CalendarWidgetMarkAttr,
                    calendarWidgetRunId, token);

                if (detectedNode is null)
                {
                    await _executionActionService.TryClearFocusAsync(context, token);
                    ((IBaseLogger)perfLogger).Debug?.Write($"Unable to find the date picker's calendar widget UiNode for {context.Matching.TargetIdentifier}.");
                    return false; 
                }

                var calendarWidgetContext = new CWExecutionContext(context)
                {
                    Date = dateTime,
                    WidgetNode = detectedNode,
                };

                var success = await _executorCalendarWidgetService.ExecuteAsync(calendarWidgetContext, token);
                await _executionActionService.TryClearFocusAsync(context, token);
                return success;
            }
        }
        finally
        {
            perfLogger.StepEnd(nameof(TryExecuteCalendarWidgetAsync));
        }
    }

    /// <summary>
    /// Waits until script detection says it may stop and at least the configured minimum time has
    /// passed; the configured maximum bounds the whole wait.
    /// </summary>
    private async Task WaitForCalendarDetectionAsync(
        IExecutionContext context, 
        WebRequestsMonitorScope webRequestMonitor, 
        CancellationToken token)
    {
        var perfLogger = _logger.GetPerformanceLogger(nameof(WaitForCalendarDetectionAsync));
        perfLogger.StepStart(nameof(WaitForCalendarDetectionAsync));
        var watch = System.Diagnostics.Stopwatch.StartNew();
        int debounceTimeoutMs = _config.Web.CalendarMinLoadingTimeoutMs;
        int timeout = _config.Web.CalendarMaxLoadingTimeoutMs;
        bool isTargetNodeInvlaid = false;
        // Each attempt returns true to end waiting and false to try again.
        await Retry<bool>.DoAsync(
            async () =>
            {
                try
                {
                    token.ThrowIfCancellationRequested();

                    // The in-flight flag is passed so the script's decision can take pending web
                    // requests into account.
                    bool hasAnyWebRequestsInFlight = webRequestMonitor.HasAnyWebRequestsInFlight();
                    if (await _jsRunner.ShouldContinueWebDetection(
                        context.TargetNode,
                        hasAnyWebRequestsInFlight))
                        return false;

                    // force debounce timer to last at least the configured minimum to avoid flickering
                    if (watch.ElapsedMilliseconds < debounceTimeoutMs)
                        return false;

                    // Reached only once detection is done and the minimum has passed; e.g. with a
                    // 200 ms minimum and detection done at 50 ms, attempts keep returning false
                    // until 200 ms.
                    return true;
                }
                catch (InvalidNodeException)
                {
                    // An invalid node ends the wait at once; the exception is rethrown only after
                    // Retry returns, so Retry itself never sees it.
                    isTargetNodeInvlaid = true;
                    return true;
                }
            },
            timeout);
        perfLogger.StepEnd(nameof(WaitForCalendarDetectionAsync));
        if (isTargetNodeInvlaid)
            throw new InvalidNodeException();
    }

    private async Task<string> GetExpandedCalendarWidget(IUiNodeX targetNode)
    {
        // A fresh id per call keeps each lookup's marker value distinct.
        var sessionId = Guid.NewGuid().ToString();
        // Expanded returns the id at once, and Rendering returns it only if the slow-rendering
        // check passes within GetExpandedDatepickerTimeout, polled with 50 ms in the delay
        // position; None and any other state give null, which IsNullOrEmpty treats as not found.
        return await _jsRunner.GetExpandedCalendarWidget(targetNode, sessionId) switch
        {
            ExpandedCalendarWidgetState.Rendering =>
            await Retry<bool>.DoAsync(
                async () => await _jsRunner.TryDetectSlowRenderingYear(targetNode),
                GetExpandedDatepickerTimeout,
                -1,
                50)
            ? sessionId
            : null,
            ExpandedCalendarWidgetState.None => null,
            ExpandedCalendarWidgetState.Expanded => sessionId,
            _ => null,
        };
    }
}
