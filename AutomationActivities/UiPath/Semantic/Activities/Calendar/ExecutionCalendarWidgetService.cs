/*
 * Drives a calendar widget to a target date by extracting the widget's current state and
 * performing one action per pass. ExecuteAsync either clicks the displayed month's last day when
 * no date is given, or runs a loop that re-extracts the widget and sends each pass to a years,
 * months or days screen handler. Each handler selects an element, jumps through a year or month
 * header (set as a dropdown value or clicked), or clicks prev/next buttons a computed number of
 * times. CWExecutionContext is shared mutable state across passes: the pass count,
 * transition-attempt flags, the months-screen flag and the completion flag. Clicks that should
 * change the view are wrapped in the JS runner's start, check and stop watch calls.
 */
using UiPath.Platform.ResourceHandling;
using UiPath.Semantic.Activities.Calendar.Extensions;
using UiPath.Semantic.Activities.Calendar.Models;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Calendar.Contracts;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Calendar;

internal class ExecutionCalendarWidgetService : IExecutionCalendarWidgetService
{
    private readonly ICalendarWidgetExtractor _extractorCalendarWidget;
    private readonly IExecutionActionService _executionActionService;
    private readonly IExecuteSchemaWithDriverService _executeSchemaWithDriverService;
    private readonly ISemaJsRunnerService _jsRunner;
    private readonly IDriverService _driverService;
    private readonly ITaggedLogger _logger;

    /// <summary>
    /// When the year gap on the months screen, or the navigation gap on the days screen, exceeds 6,
    /// one jump through the header element is tried before stepping with buttons.
    /// </summary>
    private const int ThresholdForAction = 6;
    /// <summary>
    /// Caps the loop at 10 passes; the same value also serves as the 10 ms pause between navigation
    /// clicks.
    /// </summary>
    private const int MaxExecutionCount = 10;

    public ExecutionCalendarWidgetService(
        ICalendarWidgetExtractor extractorCalendarWidget,
        IExecutionActionService executionActionService,
        ISemaJsRunnerService jsRunner,
        IDriverService driverService,
        IExecuteSchemaWithDriverService executeSchemaWithDriverService,
        ITaggedLoggerFactory factory)
    {
        _extractorCalendarWidget = extractorCalendarWidget;
        _executionActionService = executionActionService;
        _jsRunner = jsRunner;
        _driverService = driverService;
        _executeSchemaWithDriverService = executeSchemaWithDriverService;
        // The logger field is passed by reference so the factory assigns it.
        factory.TryCreate(nameof(ExecutionCalendarWidgetService), ref _logger);
    }

    public async Task<bool> ExecuteAsync(CWExecutionContext context, CancellationToken token)
    {
        var perfLogger = _logger.GetPerformanceLogger(nameof(ExecuteAsync));
        perfLogger.StepStart(nameof(ExecuteAsync));
        try
        {
            // A null Date means "last day of the displayed month", which needs no navigation loop.
            var result = context.Date == null ? await ExecuteLastDayAsync(context, token) : await ExecuteCalendarAsync(context, token);
            _logger.Debug?.Write($"Result is {result}");
            return result;
        }
        catch (Exception e)
        {
            // Exceptions become false, so callers only ever see a bool.
            _logger.Error?.Write($"Exception: {e}");
            return false;
        }
        finally
        {
            perfLogger.StepEnd(nameof(ExecuteAsync), null);
        }
    }

    private async Task<bool> ExecuteLastDayAsync(CWExecutionContext context, CancellationToken token)
    {
        var calendarWidget = await _extractorCalendarWidget.ExtractAsync(context, token);

        // Works only on a days screen; on any other screen it returns false without navigating.
        if (calendarWidget == null || !calendarWidget.ScreenType.HasFlag(CWScreenType.Days))
            return false;

        // Uses the displayed year and month, e.g. February 2024 gives 29, which becomes the key
        // into Days; a null year or month throws and ExecuteAsync turns that into false.
        var lastDayOfTheMonth = DateTime.DaysInMonth(calendarWidget.YearOnCalendar!.Value, calendarWidget.MonthOnCalendar!.Value);

        return await _executionActionService.ClickAsync(calendarWidget.Days[lastDayOfTheMonth], context.InputMethod, token);
    }

    /// <summary>
    /// Executes pair of 3 states actions:
    /// screen years,
    /// screen month,
    /// screen days.
    /// </summary>
    private async Task<bool> ExecuteCalendarAsync(CWExecutionContext context, CancellationToken token)
    {
        try
        {
            var executionFails = false;

            // Ends on completion, after 10 passes, or on the first handler failure;
            // NavigateUsingButtonsAsync can decrement ExecutionCount, giving back a pass.
            while (!context.IsExecutionComplete && context.ExecutionCount < MaxExecutionCount && !executionFails)
            {
                // Counted before extraction, so a pass whose extraction returns null still
                // consumes one.
                context.ExecutionCount++;

                // Re-extracted every pass because the previous action changed the widget's
                // content.
                var calendarWidget = await _extractorCalendarWidget.ExtractAsync(context, token);

                if (calendarWidget == null)
                    return false;

                context.CalendarWidget = calendarWidget;

                // Only the first matching screen runs; if none matches, the pass does nothing and
                // the loop continues until the cap.
                if (context.ShouldExecuteYearsScreen())
                    executionFails = !await ExecuteYearsScreenAsync(context, token);
                else if (context.ShouldExecuteMonthsScreen())
                    executionFails = !await ExecuteMonthsScreenAsync(context, token);
                else if (context.ShouldExecuteDaysScreen())
                    executionFails = !await ExecuteDaysScreenAsync(context, token);
            }

            // The result is the completion flag, so a handler failure ends the loop with false.
            return context.IsExecutionComplete;
        }
        catch (Exception e)
        {
            _logger.Error?.Write($"Exception: {e}");
            return false;
        }
    }

    private async Task<bool> ExecuteYearsScreenAsync(CWExecutionContext context, CancellationToken token)
    {
        // If the target year is visible, it is selected and the months flag is set so a later pass
        // handles the months screen.
        if (context.CalendarWidget!.Years.TryGetValue(context.GetYear(), out var targetYear))
        {
            context.IsMonthsScreenExecutionRequired = true;
            return await SelectElementAsync(context, targetYear, token);
        }

        var sampleYears = context.CalendarWidget.Years;
        // Otherwise estimates pages from the average visible year: keys 2010–2021 (12 years)
        // average 2015, and target 2040 gives 25, Right, then (25 + 6) / 12 = 2 clicks, a rounded
        // division.
        var averageYear = (int)sampleYears.Keys.Average(x => x);
        var difference = context.GetYear() - averageYear;

        var direction = difference < 0 ? CWNavigateDirection.Left : CWNavigateDirection.Right;
        difference = (Math.Abs(difference) + sampleYears.Count / 2) / sampleYears.Count;

        return await NavigateUsingButtonsAsync(context, direction, difference, context.CalendarWidget.NavigationButtons.GroupOfYears!, token);
    }

    private async Task<bool> ExecuteMonthsScreenAsync(CWExecutionContext context, CancellationToken token)
    {
        var yearNavigationData = context.GetYearNavigationData();

        // Cleared first; only year-button navigation below sets it again, so selecting a month
        // leaves it false.
        context.IsMonthsScreenExecutionRequired = false;
        // The header jump is tried at most once per context and only for a year gap above 6.
        if (!context.IsTransitMonthsToYearsAttempted() && yearNavigationData.Difference > ThresholdForAction)
        {
            // The flag is recorded before the attempt, so a failed jump falls through to buttons
            // and is never retried.
            context.CWTransitionAttempts |= CWTransitionAttempt.MonthsToYears;
            if (await ExecuteElementAsync(context, context.CalendarWidget!.YearOnCalendar.Element, context.GetYear().ToString(), token))
                return true;
        }

        // A remaining year gap is stepped with year buttons, keeping the months flag so the next
        // pass returns here.
        if (yearNavigationData.Difference != 0)
        {
            context.IsMonthsScreenExecutionRequired = true;
            return await NavigateUsingButtonsAsync(
                context,
                yearNavigationData.Direction,
                yearNavigationData.Difference,
                context.CalendarWidget!.NavigationButtons.Years,
                token);
        }

        // Months is indexed by the target month; success means the widget content changed.
        return await SelectElementAsync(context, context.CalendarWidget!.Months[context.GetMonth()], token);
    }

    private async Task<bool> ExecuteDaysScreenAsync(CWExecutionContext context, CancellationToken token)
    {
        var yearNavigationData = context.GetYearNavigationData();

        // Unlike the months screen, any positive year gap triggers the single header attempt.
        if (!context.IsTransitDaysToYearsAttempted() && yearNavigationData.Difference > 0)
        {
            context.CWTransitionAttempts |= CWTransitionAttempt.DaysToYears;
            if (await ExecuteElementAsync(context, context.CalendarWidget!.YearOnCalendar.Element, context.GetYear().ToString(), token))
                return true;
        }

        // Without year buttons, control falls through to month-level navigation.
        if (yearNavigationData.Difference > 0 && context.CalendarWidget!.NavigationButtons.Years != null)
        {
            return await NavigateUsingButtonsAsync(
                context,
                yearNavigationData.Direction,
                yearNavigationData.Difference,
                context.CalendarWidget.NavigationButtons.Years,
                token);
        }

        var navigationData = context.GetNavigationData();

        if (!context.IsTransitDaysToMonthsAttempted() && navigationData.Difference > ThresholdForAction)
        {
            context.CWTransitionAttempts |= CWTransitionAttempt.DaysToMonths;

            var monthOnCalendar = context.GetMonth();

            // GetMonth is treated as 1-based: month 3 picks the third entry of MonthNames, and -1
            // skips the jump.
            if (monthOnCalendar != -1 && await ExecuteElementAsync(context, context.CalendarWidget!.MonthOnCalendar!.Element, context.CalendarWidget.MonthNames.ElementAt(monthOnCalendar - 1), token))
                return true;
        }

        if (navigationData.Difference > 0)
            return await NavigateUsingButtonsAsync(
                context,
                navigationData.Direction,
                navigationData.Difference,
                context.CalendarWidget!.NavigationButtons.Months,
                token);

        // Completion is marked only when the day click succeeds.
        if (!await _executionActionService.ClickAsync(context.CalendarWidget!.Days[context.GetDay()], context.InputMethod, token))
            return false;
        // Completion is set only here, which ends the loop in ExecuteCalendarAsync.
        context.IsExecutionComplete = true;
        return true;
    }

    private async Task<bool> SelectElementAsync(CWExecutionContext context, IUiNodeX target, CancellationToken token)
    {
        var didCalendarChange = false;

        try
        {
            // The watch starts before the click so the change check covers it; the click's own
            // result is ignored.
            await _jsRunner.StartWatchForChangesInCalendar(context.WidgetNode);
            _ = await _executionActionService.ClickAsync(target, context.InputMethod, token);

            // Give time for calendar to change its content
            didCalendarChange = await _jsRunner.DidCalendarChange(context.WidgetNode);
        }
        finally
        {
            // Stopped in finally so the watcher is removed even when the click or check throws.
            await _jsRunner.StopWatchForChangesInCalendar(context.WidgetNode);
        }

        return didCalendarChange;
    }

    private async Task<bool> ExecuteElementAsync(
        CWExecutionContext context,
        IRawUiNodeElement rawElement,
        string value,
        CancellationToken token)
    {
        bool result;
        // Dropdown and combo box headers are set by executing a one-element schema that maps a
        // "Value" entry straight onto the raw element.
        if (rawElement.ElementType is UIAutomationNext.Enums.UIElementType.DropDown or UIAutomationNext.Enums.UIElementType.ComboBox)
        {
            var requestElement = SchemaElement.KeyValue("Value", value);
            var requestSchema = new Schema(DetectionType.Manual, [requestElement], null, null);

            var rawSchemaElement = SchemaElementBuilder.From(rawElement);
            // The target schema is bound to the widget node so execution runs inside the calendar.
            var rawSchema = new Schema(DetectionType.Manual, [rawSchemaElement], null, null) { Node = context.WidgetNode };

            var schemaMatching = new SchemaMatching
            {
                SourceSchema = requestSchema,
                TargetSchema = rawSchema,
                Mappings =
                [
                    new SchemaMatchingElement
                    {
                        // A single direct mapping with full score, so no matching step is needed.
                        Score = 1,
                        SourceElement = requestElement,
                        TargetElement = rawSchemaElement,
                    },
                ],
                Origin = SchemaMatchingOrigin.Direct,
            };

            var request = new ExecuteSchemaRequest
            {
                BrowserType = context.BrowserType,
                Callback = ExecutionCallbackNoImpl.Instance,
                DebuggerScope = context.DebuggerScope,
                SchemaMatching = schemaMatching,
                TargetApp = context.TargetApp,
                Options = new SetValueOptions { EnableClearFocus = false },
            };

            var response = await _executeSchemaWithDriverService.ExecuteAsync(request, token);

            // Only a Success result code counts.
            result = response.ResultCode == SchemaExecutionResultCode.Success;
            if (!result)
                _logger.Error?.Write("Unable to execute dropdown inside calendar widget.");
        }
        else
        {
            // Other element types are clicked and judged by whether the calendar changed.
            result = await SelectElementAsync(context, rawElement.Node, token);
        }

        return result;
    }

    private async Task<bool> NavigateUsingButtonsAsync(
        CWExecutionContext context,
        CWNavigateDirection direction,
        int times,
        CWNavigationButtonsPair navButtons,
        CancellationToken token)
    {
        // Left pages backward with Prev; Right uses Next.
        var navigationButton = direction == CWNavigateDirection.Left ? navButtons.Prev : navButtons.Next;
        var didCalendarChange = false;

        try
        {
            await _jsRunner.StartWatchForChangesInCalendar(context.WidgetNode);

            for (var i = 0; i < times; i++)
            {
                // If the button node is no longer valid, clicking stops and the pass is refunded
                // to the loop's count.
                if (!_driverService.IsValid(navigationButton.Node))
                {
                    context.ExecutionCount--;
                    break;
                }

                _ = await _executionActionService.ClickAsync(navigationButton.Node, context.InputMethod, token);
                // Pauses 10 ms between clicks.
                await Task.Delay(MaxExecutionCount, token);
            }

            // Checked once after all clicks, so any change across the batch counts as success;
            // with zero clicks requested none are made.
            didCalendarChange = await _jsRunner.DidCalendarChange(context.WidgetNode);
        }
        finally
        {
            await _jsRunner.StopWatchForChangesInCalendar(context.WidgetNode);
        }

        if (!didCalendarChange)
            _logger.Error?.Write("Unable to navigate using navigation buttons !");

        return didCalendarChange;
    }
}
