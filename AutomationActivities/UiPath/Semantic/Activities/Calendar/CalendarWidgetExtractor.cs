/*
 * Reads the DOM elements of a calendar widget and works out several things about it: which screens
 * it shows (days, months, years), which node holds each day, month and year, the month and year
 * header elements, and the previous and next button pairs for each screen. ExtractAsync fetches
 * the elements and hands them to ExtractCalendarWidget, which fills one CWExtractionContext in a
 * fixed order: classify nodes by text and type, find a week-number column, drop overlapping
 * copies, infer screen types from grid structure, then resolve roles. Each value is first
 * collected in a "duplicate" dictionary keyed by its number or month; keys seen once move to the
 * unique dictionaries, and the rest are resolved by position inside each screen's horizontal
 * range. Those ranges must exist before duplicates and buttons are resolved, since both filter by
 * them. Most steps log and return false or null on failure, and then no widget is built.
 */
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

using UiPath.Semantic.Activities.Execution.Calendar.Contracts;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.Semantic.Activities.Extensions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Enums;
using Calendar_CWExtractionContext = UiPath.Semantic.Activities.Calendar.Models.CWExtractionContext;
using Calendar_CWScreenXRange = UiPath.Semantic.Activities.Calendar.Models.CWScreenXRange;
using Calendar_CWTransitionElement = UiPath.Semantic.Activities.Calendar.Models.CWTransitionElement;
using Calendar_CalendarWidget = UiPath.Semantic.Activities.Calendar.Models.CalendarWidget;
using Calendar_CWScreenType = UiPath.Semantic.Activities.Calendar.Models.CWScreenType;
using Calendar_CWNavigationButtonsPair = UiPath.Semantic.Activities.Calendar.Models.CWNavigationButtonsPair;
using Calendar_CWExecutionContext = UiPath.Semantic.Activities.Calendar.Models.CWExecutionContext;

namespace UiPath.Semantic.Activities.Calendar;

internal partial class CalendarWidgetExtractor : ICalendarWidgetExtractor
{
    /// <summary>
    /// A days grid must show at least a full week of cells on the reference element's row and four
    /// cells in its column; months and years use two and two instead.
    /// </summary>
    private const int MinElemsOnRow = 7;
    private const int MinElemsOnColumn = 4;

    /// <summary>
    /// Supplies the DOM schema that ExtractAsync reads; apart from logging, it is the only outside
    /// service the class calls.
    /// </summary>
    private readonly IDOMExtractorService _domExtractorService;
    private readonly ITaggedLogger _logger;

    public CalendarWidgetExtractor(IDOMExtractorService domExtractorService, ITaggedLoggerFactory factory)
    {
        _domExtractorService = domExtractorService;

        // The logger is named after the class; failure branches write through _logger.Error?, so a
        // missing Error writer just skips the message.
        factory.TryCreate("CalendarWidgetExtractor", out _logger);
    }

    public async Task<Calendar_CalendarWidget> ExtractAsync(Calendar_CWExecutionContext context, CancellationToken token)
    {
        // The widget node, browser type and target app from the context tell the DOM extractor
        // which element to read.
        var indicateData = new IndicateElementData
        {
            Node = context.WidgetNode,
            BrowserType = context.BrowserType,
            AppNode = context.TargetApp
        };

        // Only top-layer detection and full extraction are enabled; CV element detection,
        // framework and CV tables and grouping are all switched off.
        var schema = await _domExtractorService.GetSchemaAsync(
            new ExtractDOMRequest
            {
                IndicateData = indicateData,
                EnableTopLayerDetection = true,
                EnableCVElementDetection = false,
                ExtractFrameworkTables = false,
                DebuggerScope = context.DebuggerScope,
                ExtractCVTables = false
            }, new DOMSettings
            {
                EnableFullExtraction = true,
                EnableGroups = false
            }, token);

        // A null schema, a null element array or an empty one all give null, the same result as
        // any later failure.
        if ((schema?.RawElements?.Length ?? 0) == 0)
        {
            return null;
        }

        // Only elements that implement IRawUiNodeElement are passed on; any other raw element kind
        // is dropped.
        return ExtractCalendarWidget(schema.RawElements.OfType<IRawUiNodeElement>().AsReadOnlyCollection());
    }

    private Calendar_CalendarWidget? ExtractCalendarWidget(IReadOnlyCollection<IRawUiNodeElement> rawUiNodeElements)
    {
        // The first element must be a DOM element because the browser locale, and so the locale
        // month names used to match text, comes from its web context data; the other elements
        // aren't checked.
        if (rawUiNodeElements.First() is not DOMRawUiNodeElement firstElement)
        {
            _logger.Error?.Write("Unable to extract DOMRawUiNodeElement to get browser locale.");
            return null;
        }

        // The context holds every intermediate result; each later step reads and writes it.
        var context = new Calendar_CWExtractionContext(firstElement.WebContextData.BrowserLocale);
        // One pass fills the duplicate dictionaries, the icon, button and text lists, and possibly
        // the month and year header.
        ExtractUsefulElements(context, rawUiNodeElements);

        // Runs on the full per-value lists before overlapping copies are removed. WeeksXCoord is
        // only assigned when a week column is found.
        if (HasWeekNumbers(context, out var weeksCoordinate))
        {
            context.WeeksXCoord = weeksCoordinate;
        }

        // Nested nodes with the same text, such as a cell and its label, are reduced to one before
        // screen inference, so the grid checks count them once.
        ResolveOverlappedDuplicates(context);

        // Every later step branches on the screen type flags, so they must be set first.
        if (!TryInferCalendarWidgetScreenType(context))
        {
            return null;
        }

        if (!TryResolveElementsRole(context))
        {
            return null;
        }

        // Days keeps unique numbers below 32 and Years unique numbers above 100, so numbers from
        // 32 to 100 land in neither. MonthOnCalendar is only reported with a days screen, and
        // YearOnCalendar only with a days or months screen.
        return new Calendar_CalendarWidget
        {
            ScreenType = context.ScreenType,
            MonthNames = context.BrowserLocaleMonthNames,
            NavigationButtons = context.NavigationButtons,
            MonthOnCalendar = context.ScreenType.HasFlag(Calendar_CWScreenType.Days) ? context.MonthOnCalendar : null,
            YearOnCalendar = context.ScreenType.HasFlag(Calendar_CWScreenType.Days) || context.ScreenType.HasFlag(Calendar_CWScreenType.Months) ? context.YearOnCalendar : null,
            Months = context.UniqueMonths.Select(pair => new KeyValuePair<int, IUiNodeX>(pair.Key, pair.Value.Node)).ToDictionary(pair => pair.Key, pair => pair.Value),
            Days = context.UniqueNumericValues.Where(e => e.Key < 32).Select(e => new KeyValuePair<int, IUiNodeX>(e.Key, e.Value.Node)).ToDictionary(pair => pair.Key, pair => pair.Value),
            Years = context.UniqueNumericValues.Where(e => e.Key > 100).Select(e => new KeyValuePair<int, IUiNodeX>(e.Key, e.Value.Node)).ToDictionary(pair => pair.Key, pair => pair.Value)
        };
    }

    private bool TryInferCalendarWidgetScreenType(Calendar_CWExtractionContext context)
    {
        // Flags are combined, so a DOM holding a days grid and a months grid side by side gives
        // Days | Months.
        var screenType = Calendar_CWScreenType.None;

        if (HasDaysScreen(context))
        {
            screenType |= Calendar_CWScreenType.Days;
        }

        if (HasMonthsScreen(context))
        {
            screenType |= Calendar_CWScreenType.Months;
        }

        if (HasYearsScreen(context))
        {
            screenType |= Calendar_CWScreenType.Years;
        }

        if (screenType == Calendar_CWScreenType.None)
        {
            _logger.Error?.Write($"{nameof(TryInferCalendarWidgetScreenType)} failed !");
            return false;
        }

        context.ScreenType = screenType;
        return true;
    }

    private bool TryResolveNavigationButtons(Calendar_CWExtractionContext context)
    {
        // Candidate buttons for every present screen come back in one list; each screen method
        // below picks out its own again by X range.
        var buttons = GetNavigationButtons(context);
        if (buttons.IsNullOrEmpty())
        {
            _logger.Error?.Write($"{nameof(TryResolveNavigationButtons)} No navigation buttons detected !");
            return false;
        }

        // Order matters: the months screen and the days screen with four buttons both write
        // NavigationButtons.Years, and the days screen runs last, so its pair is kept when both
        // apply.
        if (!TryResolveNavigationButtonsYearsScreen(context, buttons))
        {
            return false;
        }

        if (!TryResolveNavigationButtonsMonthsScreen(context, buttons))
        {
            return false;
        }

        if (!TryResolveNavigationButtonsDaysScreen(context, buttons))
        {
            return false;
        }

        return true;
    }

    private bool TryResolveNavigationButtonsDaysScreen(Calendar_CWExtractionContext context, IEnumerable<IRawUiNodeElement> buttons)
    {
        if (!context.ScreenType.HasFlag(Calendar_CWScreenType.Days))
        {
            return true;
        }

        // ScreensXRange is set by TryResolveElementsRole before this runs, hence the
        // null-forgiving operator; null here means several ranges exist but none for days.
        var buttonsOnScreen = GetElementsInScreenRange(buttons, context.ScreensXRange!, Calendar_CWScreenType.Days)?.ToArray();
        if (buttonsOnScreen is null)
        {
            return false;
        }

        // The month header's bounds are needed to tell month arrows from year arrows when four
        // buttons are found.
        if (context.MonthOnCalendar?.Element.Area is not { } monthComponentOnCalendarBounds)
        {
            _logger.Error?.Write($"{nameof(TryResolveNavigationButtonsDaysScreen)} Month on calendar component is null !");
            return false;
        }

        Calendar_CWNavigationButtonsPair? monthNavButtonsPair;
        // Two buttons mean month arrows only and four mean month and year arrows; any other count
        // fails.
        if (buttonsOnScreen.Length == 2)
        {
            monthNavButtonsPair = GetNavigationButtonsDirection(buttonsOnScreen[0], buttonsOnScreen[1]);
        }
        else if (buttonsOnScreen.Length == 4)
        {
            // The two buttons whose left edge is nearest the header's center are the month arrows
            // and the other two the year arrows. Example: center 150 and buttons at X 120, 170, 20
            // and 280 give distances 30, 20, 130 and 130, so 170 and 120 step months, and 20 and
            // 280 step years.
            var centerOfMonthOnCalendarComponent = monthComponentOnCalendarBounds.Center().X;
            buttonsOnScreen = buttonsOnScreen.OrderBy(e => Math.Abs(e.Area.X - centerOfMonthOnCalendarComponent)).ToArray();

            monthNavButtonsPair = GetNavigationButtonsDirection(buttonsOnScreen[0], buttonsOnScreen[1]);
            var yearNavButtonsPair = GetNavigationButtonsDirection(buttonsOnScreen[2], buttonsOnScreen[3]);
            if (yearNavButtonsPair is null)
            {
                _logger.Error?.Write($"{nameof(TryResolveNavigationButtonsDaysScreen)} Unable to resolve years navigation buttons.");
                return false;
            }

            context.NavigationButtons.Years = yearNavButtonsPair;
        }
        else
        {
            _logger.Error?.Write($"{nameof(TryResolveNavigationButtonsDaysScreen)} Unable to resolve a valid number of navigation buttons - {buttonsOnScreen.Length}.");
            return false;
        }

        if (monthNavButtonsPair is null)
        {
            _logger.Error?.Write($"{nameof(TryResolveNavigationButtonsDaysScreen)} Unable to resolve months navigation buttons.");
            return false;
        }

        context.NavigationButtons.Months = monthNavButtonsPair;

        return true;
    }

    private bool TryResolveNavigationButtonsMonthsScreen(Calendar_CWExtractionContext context, IEnumerable<IRawUiNodeElement> buttons)
    {
        if (!context.ScreenType.HasFlag(Calendar_CWScreenType.Months))
        {
            return true;
        }

        // A months screen must show exactly two buttons in its range; they step the year, so they
        // are stored as Years.
        var buttonsOnScreen = GetElementsInScreenRange(buttons, context.ScreensXRange!, Calendar_CWScreenType.Months)?.ToList();
        if (buttonsOnScreen?.Count != 2)
        {
            _logger.Error?.Write($"{nameof(TryResolveNavigationButtonsMonthsScreen)} Unable to resolve navigation buttons !");
            return false;
        }

        if (GetNavigationButtonsDirection(buttonsOnScreen[0], buttonsOnScreen[1]) is not { } yearsButtons)
        {
            _logger.Error?.Write($"{nameof(TryResolveNavigationButtonsMonthsScreen)} Unable to resolve direction of navigation buttons !");
            return false;
        }

        context.NavigationButtons.Years = yearsButtons;
        return true;
    }

    private bool TryResolveNavigationButtonsYearsScreen(Calendar_CWExtractionContext context, IEnumerable<IRawUiNodeElement> buttons)
    {
        if (!context.ScreenType.HasFlag(Calendar_CWScreenType.Years))
        {
            return true;
        }

        // The years screen's pair pages whole groups of years and is stored as GroupOfYears.
        var buttonsOnScreen = GetElementsInScreenRange(buttons, context.ScreensXRange!, Calendar_CWScreenType.Years)?.ToList();
        if (buttonsOnScreen?.Count != 2)
        {
            _logger.Error?.Write($"{nameof(TryResolveNavigationButtonsYearsScreen)} Unable to resolve navigation buttons !");
            return false;
        }

        if (GetNavigationButtonsDirection(buttonsOnScreen[0], buttonsOnScreen[1]) is not { } groupOfYearsButtons)
        {
            _logger.Error?.Write($"{nameof(TryResolveNavigationButtonsYearsScreen)} Unable to resolve direction of navigation buttons !");
            return false;
        }

        context.NavigationButtons.GroupOfYears = groupOfYearsButtons;
        return true;
    }

    /// <summary>
    /// Each range is built only from values seen once, the unique dictionaries, since repeated
    /// values may belong to another screen or to adjacent months.
    /// </summary>
    private Dictionary<Calendar_CWScreenType, Calendar_CWScreenXRange>? GetScreensXRange(Calendar_CWExtractionContext context)
    {
        var screensXRange = new Dictionary<Calendar_CWScreenType, Calendar_CWScreenXRange>();
        if (context.ScreenType.HasFlag(Calendar_CWScreenType.Days))
        {
            // Days use unique numbers below 32 and years unique numbers above 100, the same
            // cut-offs used when the widget is built.
            var numericValues = context.UniqueNumericValues.Where(e => e.Key < 32).ToDictionary(pair => pair.Key, pair => pair.Value);
            var daysRange = GetScreenRange(context, numericValues, Calendar_CWScreenType.Days);
            if (daysRange is not null)
            {
                screensXRange.Add(Calendar_CWScreenType.Days, daysRange);
            }
        }

        if (context.ScreenType.HasFlag(Calendar_CWScreenType.Months))
        {
            var monthsRange = GetScreenRange(context, context.UniqueMonths, Calendar_CWScreenType.Months);
            if (monthsRange is not null)
            {
                screensXRange.Add(Calendar_CWScreenType.Months, monthsRange);
            }
        }

        if (context.ScreenType.HasFlag(Calendar_CWScreenType.Years))
        {
            var numericValues = context.UniqueNumericValues.Where(e => e.Key > 100).ToDictionary(pair => pair.Key, pair => pair.Value);
            var yearsRange = GetScreenRange(context, numericValues, Calendar_CWScreenType.Years);
            if (yearsRange is not null)
            {
                screensXRange.Add(Calendar_CWScreenType.Years, yearsRange);
            }
        }

        // The ranges of all present screens must be disjoint, because later lookups assign an
        // element to a screen by its X alone.
        if (!ValidateScreensXRange(screensXRange))
        {
            return null;
        }

        return screensXRange;
    }

    private bool ValidateScreensXRange(Dictionary<Calendar_CWScreenType, Calendar_CWScreenXRange> dict)
    {
        // A single range has nothing to overlap. The dictionary gets at most three entries, so at
        // most three pairs are tested.
        if (dict.Count == 1)
        {
            return true;
        }

        var ranges = dict.Values.ToArray();
        var overlaps = DoesXRangesOverlap(ranges[0], ranges[1]);
        if (ranges.Length > 2)
        {
            overlaps |= DoesXRangesOverlap(ranges[0], ranges[2]) || DoesXRangesOverlap(ranges[1], ranges[2]);
        }

        if (overlaps)
        {
            _logger.Error?.Write($"{nameof(ValidateScreensXRange)} Screens ranges overlap !");
        }

        return !overlaps;
    }

    private bool TryResolveNumericDuplicates(Calendar_CWExtractionContext context)
    {
        // Keys settled here are collected and removed after the loop, since the dictionary can't
        // change while it is enumerated.
        var processedDemonim = new List<int>();
        foreach (var pair in context.DuplicateNumericValues)
        {
            if (pair.Key < 32)
            {
                // Copies in the week-number column are ignored and the rest ordered top to bottom.
                // A day below 15 takes the topmost copy and a later day the bottommost, since a
                // grid can show the previous month's last days on its first row and the next
                // month's first days on its last row. Example: "30" at Y 40 and Y 240 resolves to
                // Y 240; "2" at Y 40 and Y 240 resolves to Y 40.
                var daysOnCoordinates = pair.Value.Where(e => !AreAlmostAlignedOnXAxis(e.Area, context.WeeksXCoord)).ToList().OrderBy(e => e.Area.Y);
                var element = pair.Key < 15 ? daysOnCoordinates.First() : daysOnCoordinates.Last();
                context.UniqueNumericValues.Add(pair.Key, element);
                processedDemonim.Add(pair.Key);
            }
            else
            {
                // Numbers of 32 and above are treated as years. On a years screen the topmost copy
                // inside its range becomes that screen's year cell.
                if (context.ScreenType.HasFlag(Calendar_CWScreenType.Years))
                {
                    var element = GetElementsInScreenRange(pair.Value, context.ScreensXRange!, Calendar_CWScreenType.Years)?.OrderBy(e => e.Area.Y).FirstOrDefault();
                    if (element is null)
                    {
                        _logger.Error?.Write($"{nameof(TryResolveNumericDuplicates)} No year inside years screen detected !");
                        return false;
                    }

                    context.UniqueNumericValues.Add(pair.Key, element);
                    processedDemonim.Add(pair.Key);
                }

                // On a months screen the topmost copy inside the months range is taken as the year
                // header rather than a cell, so it goes to YearOnCalendar and not to the unique
                // values.
                if (context.ScreenType.HasFlag(Calendar_CWScreenType.Months))
                {
                    var element = GetElementsInScreenRange(pair.Value, context.ScreensXRange!, Calendar_CWScreenType.Months)?.OrderBy(e => e.Area.Y).FirstOrDefault();
                    if (element is null)
                    {
                        _logger.Error?.Write($"{nameof(TryResolveNumericDuplicates)} No year inside months screen detected !");
                        return false;
                    }

                    context.YearOnCalendar = new Calendar_CWTransitionElement { Value = pair.Key, Element = element };
                    // The key is appended only when the list already holds something and doesn't
                    // end with this key, so a year already recorded by the years branch isn't
                    // listed twice.
                    if (processedDemonim.Count > 0 && processedDemonim.Last() != pair.Key)
                    {
                        processedDemonim.Add(pair.Key);
                    }
                }
                else if (context.ScreenType.HasFlag(Calendar_CWScreenType.Days))
                {
                    // Without a months screen, the topmost copy on a days screen is taken as the
                    // year header.
                    var element = pair.Value.OrderBy(e => e.Area.Y).First();
                    context.YearOnCalendar = new Calendar_CWTransitionElement { Value = pair.Key, Element = element };
                    if (processedDemonim.Count > 0 && processedDemonim.Last() != pair.Key)
                    {
                        processedDemonim.Add(pair.Key);
                    }
                }
            }
        }

        // Keys not listed here stay in DuplicateNumericValues.
        foreach (var dim in processedDemonim)
        {
            context.DuplicateNumericValues.Remove(dim);
        }

        return true;
    }

    private bool TryResolveMonthDuplicates(Calendar_CWExtractionContext context)
    {
        var processedDuplicates = new List<int>();
        foreach (var pair in context.DuplicateMonths)
        {
            // On a months screen the topmost copy inside its range becomes that month's cell.
            if (context.ScreenType.HasFlag(Calendar_CWScreenType.Months))
            {
                if (GetElementsInScreenRange(pair.Value, context.ScreensXRange!, Calendar_CWScreenType.Months)?.OrderBy(e => e.Area.Y).FirstOrDefault() is not { } element)
                {
                    _logger.Error?.Write($"{nameof(TryResolveMonthDuplicates)} No month inside months screen detected !");
                    return false;
                }

                context.UniqueMonths.Add(pair.Key, element);
                processedDuplicates.Add(pair.Key);
            }

            // If the text pass found no month header, a days screen takes the copy nearest in
            // height to the year header. Numeric duplicates are resolved first, so YearOnCalendar
            // may already be set by then. Example: a year at Y 20 and month copies at Y 22 and Y
            // 300 pick Y 22. Once set, later keys skip this branch.
            if (context.ScreenType.HasFlag(Calendar_CWScreenType.Days) && context.MonthOnCalendar is null)
            {
                if (context.YearOnCalendar?.Element.Area.Y is not { } yYearComponent)
                {
                    _logger.Error?.Write($"{nameof(TryResolveMonthDuplicates)} Year on calendar element is null !");
                    return false;
                }

                var element = pair.Value.OrderBy(e => Math.Abs(e.Area.Y - yYearComponent)).First();
                context.MonthOnCalendar = new Calendar_CWTransitionElement { Value = pair.Key, Element = element };
                if (processedDuplicates.Count > 0 && processedDuplicates.Last() != pair.Key)
                {
                    processedDuplicates.Add(pair.Key);
                }
            }
        }

        foreach (var dim in processedDuplicates)
        {
            context.DuplicateMonths.Remove(dim);
        }

        return true;
    }

    private static void ExtractUsefulElements(Calendar_CWExtractionContext context, IEnumerable<IRawUiNodeElement> rawUiNodeElements)
    {
        foreach (var node in rawUiNodeElements)
        {
            // Text is lower-cased with the invariant culture and stripped of dots, so "15." reads
            // as 15 and "Sept." as "sept", matching the lowered, dot-free month lists.
            var text = node.Text?.ToLowerInvariant().Replace(".", null);
            if (!text.IsNullOrEmpty())
            {
                // A node whose whole text is a number goes under that number; every occurrence is
                // kept here, and the single ones are split off later.
                if (int.TryParse(text, out var numeric))
                {
                    if (context.DuplicateNumericValues.TryGetValue(numeric, out var elements))
                    {
                        elements.Add(node);
                    }
                    else
                    {
                        context.DuplicateNumericValues.Add(numeric, new List<IRawUiNodeElement> { node });
                    }

                    continue;
                }

                // A node whose whole text is a month name goes to DuplicateMonths under its month
                // number, 1 to 12.
                if (TryConvertToMonth(text, context.BrowserLocaleMonthNames, out var month))
                {
                    if (context.DuplicateMonths.TryGetValue(month, out var elements))
                    {
                        elements.Add(node);
                    }
                    else
                    {
                        context.DuplicateMonths.Add(month, new List<IRawUiNodeElement> { node });
                    }

                    continue;
                }

                // Text holding both a month word and a four-digit year, such as "march 2024", is a
                // header candidate; the topmost one is kept as both the month and the year header,
                // on the same node.
                if (TryExtractMonth(text, context.BrowserLocaleMonthNames, out var monthValue) && TryExtractYear(text, out var yearValue))
                {
                    // A lower candidate falls through and is classified by type like any other
                    // node.
                    if (context.MonthOnCalendar is null || node.Area.Y < context.MonthOnCalendar.Element.Area.Y)
                    {
                        context.MonthOnCalendar = new Calendar_CWTransitionElement { Value = monthValue, Element = node };
                        context.YearOnCalendar = new Calendar_CWTransitionElement { Value = yearValue, Element = node };
                        continue;
                    }
                }
            }

            // Numbers and month names never reach this point, so the icon, button and text lists
            // hold only other nodes; links count as buttons.
            if (node.ElementType == UIElementType.Icon)
            {
                context.Icons.Add(node);
            }
            else if (node.ElementType is UIElementType.Button or UIElementType.Link)
            {
                context.Buttons.Add(node);
            }
            else if (!text.IsNullOrEmpty())
            {
                context.TextNodes.Add(node);
            }
        }
    }

    private static bool ValidateMonthAndYearComponents(Calendar_CWExtractionContext context)
    {
        // A days screen needs both headers and a months screen needs the year header; a years
        // screen alone needs neither.
        if (context.ScreenType.HasFlag(Calendar_CWScreenType.Days))
        {
            if (context.MonthOnCalendar is null || context.YearOnCalendar is null)
            {
                return false;
            }
        }

        if (context.ScreenType.HasFlag(Calendar_CWScreenType.Months) && context.YearOnCalendar is null)
        {
            return false;
        }

        return true;
    }

    private static bool HasWeekNumbers(Calendar_CWExtractionContext context, out int weeksXCoords)
    {
        // -1 is returned when no week column is found.
        weeksXCoords = -1;

        // For each number below 100 its leftmost copy is taken, and the smallest X among these is
        // the candidate column.
        var weeksOnDuplicates = context.DuplicateNumericValues.Where(e => e.Key < 100)
            .Select(e => (e.Key, e.Value.OrderBy(el => el.Area.X).FirstOrDefault()))
            .ToList();
        if (!weeksOnDuplicates.Any())
        {
            return false;
        }

        var leftMostX = weeksOnDuplicates.Min(e => e.Item2.Area.X);
        // Numbers whose leftmost copy lies within its own half-width of that X must form a
        // consecutive run, such as 14 to 18. Example: copies at X 10, 12 and 11, each 20 wide, all
        // align with X 10. A run of one number passes too.
        var weeksOnCoordinates = weeksOnDuplicates.Where(e => AreAlmostAlignedOnXAxis(e.Item2.Area, leftMostX))
            .OrderBy(e => e.Key)
            .Select(e => e.Key)
            .ToArray();
        for (int i = 0; i < weeksOnCoordinates.Length - 1; i++)
        {
            if (weeksOnCoordinates[i] != weeksOnCoordinates[i + 1] - 1)
            {
                return false;
            }
        }

        weeksXCoords = leftMostX;
        return true;
    }

    private static bool HasDaysScreen(Calendar_CWExtractionContext context)
    {
        // Each day from 1 to 28 must occur at least once, since every month has at least 28 days.
        var daysDuplicates = context.DuplicateNumericValues.Where(e => e.Key < 100).ToDictionary(pair => pair.Key, pair => pair.Value);
        for (int i = 1; i < 29; i++)
        {
            if (!daysDuplicates.ContainsKey(i))
            {
                return false;
            }
        }

        // The rightmost copy of 15 is the reference cell for the row and column checks.
        var middleElement = daysDuplicates[15].OrderByDescending(e => e.Area.X).First();

        return ValidateStructureDays(daysDuplicates, middleElement.Area);
    }

    private static bool HasMonthsScreen(Calendar_CWExtractionContext context)
    {
        for (int i = 1; i <= 12; i++)
        {
            if (!context.DuplicateMonths.ContainsKey(i))
            {
                return false;
            }
        }

        // All twelve months must be present; June is the reference cell when it occurs once,
        // otherwise the first copy of July.
        var middleElement = context.DuplicateMonths[6].Count == 1 ? context.DuplicateMonths[6].First() : context.DuplicateMonths[7].First();
        return ValidateStructureYearsAndMonths(context.DuplicateMonths, middleElement.Area);
    }

    private static bool HasYearsScreen(Calendar_CWExtractionContext context)
    {
        var numericValues = context.DuplicateNumericValues.Where(e => e.Key > 100).ToDictionary(pair => pair.Key, pair => pair.Value);
        // There must be at least six year values and they must be consecutive, such as 2020 to
        // 2031.
        var numbers = numericValues.Keys.Where(e => e > 100).OrderBy(e => e).ToArray();
        if (numbers.Length < 6)
        {
            return false;
        }

        for (int i = 0; i < numbers.Length - 1; i++)
        {
            if (numbers[i] != numbers[i + 1] - 1)
            {
                return false;
            }
        }

        // The reference is the year just left of the middle: for twelve years from 2016, index 5
        // gives 2021. If that year has several copies, the first copy of the next year is used
        // instead.
        var middleYear = numbers[(numbers.Length / 2) - 1];
        var middleElement = numericValues[middleYear].Count == 1 ? numericValues[middleYear].First() : numericValues[middleYear + 1].First();

        return ValidateStructureYearsAndMonths(numericValues, middleElement.Area);
    }

    private static bool ValidateStructureDays(IDictionary<int, List<IRawUiNodeElement>> duplicates, Rectangle midElemRect)
    {
        return ValidateStructure(duplicates, midElemRect, MinElemsOnRow, MinElemsOnColumn);
    }

    private static bool ValidateStructureYearsAndMonths(IDictionary<int, List<IRawUiNodeElement>> duplicates, Rectangle midElemRect)
    {
        // Months and years grids are smaller, so two per row and two per column suffice.
        const int minElemsOnRow = 2;
        const int minElemsOnColumn = 2;

        return ValidateStructure(duplicates, midElemRect, minElemsOnRow, minElemsOnColumn);
    }

    private static bool ValidateStructure(IDictionary<int, List<IRawUiNodeElement>> duplicates, Rectangle midElemRect, int minElemsOnRow,
        int minElemsOnColumn)
    {
        // All copies of all keys are flattened into (key, element) pairs, so the checks count
        // copies and not just keys.
        List<(int, IRawUiNodeElement)> elems = new();
        foreach (var duplicate in duplicates)
        {
            elems.AddRange(duplicate.Value.Select(e => (duplicate.Key, e)).ToList());
        }

        // The row holds elements whose top edge equals the reference's exactly. The column holds
        // those whose left edge lies within half the reference's width of its left edge.
        var elemsOnRow = elems.Where(e => e.Item2.Area.Y == midElemRect.Y).OrderBy(e => e.Item2.Area.X).ToList();
        var elemsOnColumn = elems.Where(e => AreAlmostAlignedOnXAxis(midElemRect, e.Item2.Area.X));
        if (elemsOnRow.Count < minElemsOnRow || elemsOnColumn.Count() < minElemsOnColumn)
        {
            return false;
        }

        // The two keys at the middle of the row, sorted by X, must be consecutive. Example: a row
        // of 14 to 20 gives indices 2 and 3, keys 16 and 17, which pass; a row of 2020 to 2022
        // gives indices 0 and 1.
        var middleLower = elemsOnRow[elemsOnRow.Count / 2 - 1].Item1;
        var middleUpper = elemsOnRow[elemsOnRow.Count / 2].Item1;
        return middleLower == middleUpper - 1;
    }

    private static bool AreAlmostAlignedOnXAxis(Rectangle r1, int x)
    {
        // Integer division halves the width, so a rectangle at X 100 with width 31 accepts X from
        // 85 to 115.
        return Math.Abs(r1.X - x) <= r1.Width / 2;
    }

    private static bool TryConvertToMonth(string text, IReadOnlyList<string> browserLocaleMonths, out int month)
    {
        month = default;
        // The invariant list holds twelve full names then twelve abbreviations, so the index
        // modulo 12 gives the same month for both: "feb" at index 13 maps to 2.
        for (int i = 0; i < s_invariantMonthNames.Count; i++)
        {
            if (text.Equals(s_invariantMonthNames[i]))
            {
                month = (i % 12) + 1;
                return true;
            }
        }

        // Browser-locale names are read the same way, in blocks of twelve starting with January;
        // invariant names win when a word matches both.
        for (int i = 0; i < browserLocaleMonths.Count; i++)
        {
            if (text.Equals(browserLocaleMonths[i]))
            {
                month = (i % 12) + 1;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The month named by a word of a text that holds more, such as "march 2024".
    /// </summary>
    private static bool TryExtractMonth(string text, IReadOnlyList<string> browserLocaleMonths, out int month)
    {
        month = default;
        // Words are split on whitespace, commas and slashes; the first word that names a month
        // wins.
        foreach (var word in s_wordSeparatorRegex.Split(text))
        {
            if (word.Length > 0 && TryConvertToMonth(word, browserLocaleMonths, out month))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The year written with four digits in a text, such as "march 2024".
    /// </summary>
    private static bool TryExtractYear(string text, out int year)
    {
        year = default;
        // The word boundaries keep a four-digit run inside a longer number from matching.
        var match = s_yearRegex.Match(text);
        return match.Success && int.TryParse(match.Value, out year);
    }

    private static bool TryUpdateMonthComponentIfNeeded(
        Calendar_CWExtractionContext context,
        out Calendar_CWTransitionElement? updatedComponent)
    {
        // Compares against all unique months, so the header is replaced only when exactly one
        // month is unique.
        return TryUpdateTransitionComponentIfNeeded(context.MonthOnCalendar, context.UniqueMonths, out updatedComponent);
    }

    private static bool TryUpdateYearComponentIfNeeded(
        Calendar_CWExtractionContext context,
        out Calendar_CWTransitionElement? updatedComponent)
    {
        // Only unique values above 100 count as years here.
        return TryUpdateTransitionComponentIfNeeded(
            context.YearOnCalendar,
            context.UniqueNumericValues.Where(e => e.Key > 100).ToDictionary(item => item.Key, item => item.Value),
            out updatedComponent);
    }

    private static bool TryUpdateTransitionComponentIfNeeded(
        Calendar_CWTransitionElement? transitionComponent, IDictionary<int,
        IRawUiNodeElement> uniqueValues,
        out Calendar_CWTransitionElement? updatedElement)
    {
        updatedElement = null;
        // The header is swapped only when exactly one unique value exists, it equals the header's
        // value and the two areas intersect; the value stays and only the element changes.
        // Example: a "march 2024" header overlapping a lone unique "march" node becomes that node.
        if (transitionComponent is not null && uniqueValues.Count() == 1 && uniqueValues.TryGetValue(transitionComponent.Value, out var nameElement))
        {
            if (transitionComponent.Element.Area.IntersectsWith(nameElement.Area))
            {
                updatedElement = new Calendar_CWTransitionElement { Value = transitionComponent.Value, Element = nameElement };
                return true;
            }
        }

        return false;
    }

    private bool TryResolveElementsRole(Calendar_CWExtractionContext context)
    {
        // Values seen once move to the unique dictionaries first, since screen ranges are built
        // only from them.
        ExtractUniqueElements(context);

        context.ScreensXRange = GetScreensXRange(context);
        if (context.ScreensXRange is null)
        {
            return false;
        }

        // If the text pass found no month header, a lone unique month is taken as the header.
        if (context.MonthOnCalendar is null && context.UniqueMonths.Count == 1)
        {
            context.MonthOnCalendar = new Calendar_CWTransitionElement { Value = context.UniqueMonths.Keys.First(), Element = context.UniqueMonths.Values.First() };
        }

        var yearsValues = context.UniqueNumericValues.Where(e => e.Key > 100).ToList();
        // A lone unique year becomes the year header when none exists, and replaces an existing
        // one whenever a months screen is present.
        if (yearsValues.Count == 1)
        {
            if (context.YearOnCalendar is null || context.ScreenType.HasFlag(Calendar_CWScreenType.Months))
            {
                context.YearOnCalendar = new Calendar_CWTransitionElement { Value = yearsValues[0].Key, Element = yearsValues[0].Value };
            }
        }

        // Numeric duplicates go before month duplicates because the latter may need
        // YearOnCalendar, and buttons go after both because their Y thresholds use the headers.
        if (!TryResolveNumericDuplicates(context))
        {
            return false;
        }

        if (!TryResolveMonthDuplicates(context))
        {
            return false;
        }

        if (!TryResolveNavigationButtons(context))
        {
            return false;
        }

        // Headers are checked only after duplicate resolution, which may have set them.
        if (!ValidateMonthAndYearComponents(context))
        {
            return false;
        }

        // These updates run last so they see the final unique dictionaries.
        if (TryUpdateMonthComponentIfNeeded(context, out var updatedMonthComponent))
        {
            context.MonthOnCalendar = updatedMonthComponent;
        }

        if (TryUpdateYearComponentIfNeeded(context, out var updatedYearComponent))
        {
            context.YearOnCalendar = updatedYearComponent;
        }

        return true;
    }

    private static Calendar_CWNavigationButtonsPair? GetNavigationButtonsDirection(IRawUiNodeElement button1, IRawUiNodeElement button2)
    {
        IRawUiNodeElement prev;
        IRawUiNodeElement next;

        // Prev is the button further left, and at equal X the upper one. Example: buttons at (200,
        // 10) and (20, 10) give prev at X 20 and next at X 200. Equal X and Y give null, which
        // callers treat as failure.
        if (button1.Area.X < button2.Area.X || (button1.Area.X == button2.Area.X && button1.Area.Y < button2.Area.Y))
        {
            prev = button1;
            next = button2;
        }
        else if (button1.Area.X > button2.Area.X || button1.Area.Y > button2.Area.Y)
        {
            prev = button2;
            next = button1;
        }
        else
        {
            return null;
        }

        return new Calendar_CWNavigationButtonsPair { Prev = prev, Next = next };
    }

    private static IEnumerable<IRawUiNodeElement>? GetNavigationButtons(Calendar_CWExtractionContext context)
    {
        List<IRawUiNodeElement> buttons = new();
        List<IRawUiNodeElement> iconOverlapsRegion = new();
        List<IRawUiNodeElement> others = new();

        // ExtractUsefulElements only adds Button and Link nodes to Buttons, so three pools come
        // out: real buttons, links that Contains with 0.9 finds holding an icon, and other links.
        foreach (var button in context.Buttons)
        {
            if (button.ElementType == UIElementType.Button)
            {
                buttons.Add(button);
            }
            else if (context.Icons.Any(i => button.Area.Contains(i.Area, 0.9)))
            {
                iconOverlapsRegion.Add(button);
            }
            else
            {
                others.Add(button);
            }
        }

        List<IRawUiNodeElement> eligibleNavButtons;

        // Pools are tried in order: buttons, icon links, other links, bare icons, then plain text
        // nodes; the first pool that fits every present screen is returned.
        if (TryGetEligibleNavigationButtons(context, buttons, out eligibleNavButtons))
        {
            return eligibleNavButtons;
        }

        if (TryGetEligibleNavigationButtons(context, iconOverlapsRegion, out eligibleNavButtons))
        {
            return eligibleNavButtons;
        }

        if (TryGetEligibleNavigationButtons(context, others, out eligibleNavButtons))
        {
            return eligibleNavButtons;
        }

        if (TryGetEligibleNavigationButtons(context, context.Icons, out eligibleNavButtons))
        {
            return eligibleNavButtons;
        }

        if (TryGetEligibleNavigationButtons(context, context.TextNodes, out eligibleNavButtons))
        {
            return eligibleNavButtons;
        }

        // Null when no pool fits, and TryResolveNavigationButtons then fails.
        return null;
    }

    private static bool TryGetEligibleNavigationButtons(
        Calendar_CWExtractionContext context,
        List<IRawUiNodeElement> buttons,
        out List<IRawUiNodeElement> eligibleNavButtons)
    {
        // One pool must fit every present screen or the whole pool is rejected; the picks for all
        // screens go into one list.
        eligibleNavButtons = new List<IRawUiNodeElement>();

        if (context.ScreenType.HasFlag(Calendar_CWScreenType.Years))
        {
            // Within the years range, text matching a year span such as "2020 - 2029" is skipped,
            // the rest is grouped by exact top Y, and the topmost group must hold exactly two
            // elements.
            if (GetElementsInScreenRange(buttons, context.ScreensXRange!, Calendar_CWScreenType.Years)?.ToList() is not { Count: >= 2 } buttonsOnScreen)
            {
                return false;
            }

            var min = buttonsOnScreen.Where(e => !s_yearIntervalRegex.IsMatch(e.Text ?? ""))
                .GroupBy(e => e.Area.Y)
                .OrderBy(e => e.Key)
                .FirstOrDefault();
            if (min?.Count() != 2)
            {
                return false;
            }

            eligibleNavButtons.AddRange(min);
        }

        if (context.ScreenType.HasFlag(Calendar_CWScreenType.Months))
        {
            if (GetElementsInScreenRange(buttons, context.ScreensXRange!, Calendar_CWScreenType.Months)?.ToList() is not { Count: >= 2 } buttonsOnScreen)
            {
                return false;
            }

            if (context.YearOnCalendar is null)
            {
                return false;
            }

            // Elements whose top is at or above the year header's bottom edge count, and exactly
            // two must remain. Example: header bottom 40 and tops 12, 12 and 200 keep the first
            // two.
            var yThreshold = context.YearOnCalendar.Element.Area.Bottom;
            var result = buttonsOnScreen.Where(e => e.Area.Top <= yThreshold).ToList();
            if (result.Count != 2)
            {
                return false;
            }

            eligibleNavButtons.AddRange(result);
        }

        if (context.ScreenType.HasFlag(Calendar_CWScreenType.Days))
        {
            if (GetElementsInScreenRange(buttons, context.ScreensXRange!, Calendar_CWScreenType.Days)?.ToList() is not { Count: >= 2 } buttonsOnScreen)
            {
                return false;
            }

            if (context.MonthOnCalendar is null)
            {
                return false;
            }

            // Same test against the month header, but four may remain, for separate month and year
            // arrows.
            var yThreshold = context.MonthOnCalendar.Element.Area.Bottom;
            var result = buttonsOnScreen.Where(e => e.Area.Top <= yThreshold).ToList();
            if (result.Count != 2 && result.Count != 4)
            {
                return false;
            }

            eligibleNavButtons.AddRange(result);
        }

        return true;
    }

    private static IEnumerable<IRawUiNodeElement>? GetElementsInScreenRange(
        IEnumerable<IRawUiNodeElement> elements,
        IDictionary<Calendar_CWScreenType, Calendar_CWScreenXRange> screensRange,
        Calendar_CWScreenType screenType)
    {
        if (screensRange.Count == 1)
        {
            return elements;
        }
        else if (screensRange.TryGetValue(screenType, out var ranges))
        {
            // The left bound is inclusive, so an element whose X equals the range's Left is inside it. With
            // only one screen, every element is accepted with no filtering.
            return elements.Where(e => e.Area.X < ranges.Right && e.Area.X >= ranges.Left);
        }

        // Null when several ranges exist but not this screen's; callers treat it as failure.
        return null;
    }

    private static bool DoesXRangesOverlap(Calendar_CWScreenXRange r1, Calendar_CWScreenXRange r2)
    {
        // Ranges overlap when the two edge differences have opposite signs. Example: [0,100] and
        // [50,200] give (0-200)*(100-50) = -10000, an overlap; [0,100] and [100,200] give
        // (0-200)*0 = 0, so touching ranges don't count as overlapping.
        return (r1.Left - r2.Right) * (r1.Right - r2.Left) < 0;
    }

    private static Calendar_CWScreenXRange? GetScreenRange(
        Calendar_CWExtractionContext context,
        IDictionary<int, IRawUiNodeElement> uniques,
        Calendar_CWScreenType screenType)
    {
        if (!context.ScreenType.HasFlag(screenType))
        {
            return null;
        }

        // Elements are ordered by left X; the range runs from the first one's left edge to the
        // last one's right edge.
        var numericDuplicatesOrderedByX = uniques.OrderBy(e => e.Value.Area.X).ToList();
        // On a days screen with a week column, the left bound moves to that column's X so the week
        // numbers fall inside the days range.
        var left = screenType == Calendar_CWScreenType.Days && context.WeeksXCoord != -1 ? context.WeeksXCoord : numericDuplicatesOrderedByX.First().Value.Area.Left;
        var right = numericDuplicatesOrderedByX.Last().Value.Area.Right;
        return new Calendar_CWScreenXRange { Left = left, Right = right };
    }

    private static void ExtractUniqueElements(Calendar_CWExtractionContext context)
    {
        ExtractUniqueElements(context.DuplicateNumericValues, context.UniqueNumericValues);
        ExtractUniqueElements(context.DuplicateMonths, context.UniqueMonths);
    }

    /// <summary>
    /// Keys with exactly one element move to uniques and leave duplicates, so the two dictionaries
    /// never share a key; removal waits until after the loop.
    /// </summary>
    private static void ExtractUniqueElements(IDictionary<int, List<IRawUiNodeElement>> duplicates, IDictionary<int, IRawUiNodeElement> uniques)
    {
        List<int> uniqueIds = new();
        foreach (var pair in duplicates)
        {
            if (pair.Value.Count == 1)
            {
                uniques.Add(pair.Key, pair.Value.First());
                uniqueIds.Add(pair.Key);
            }
        }

        foreach (var key in uniqueIds)
        {
            duplicates.Remove(key);
        }
    }

    private static void ResolveOverlappedDuplicates(Calendar_CWExtractionContext context)
    {
        ResolveOverlappedDuplicates(context.DuplicateNumericValues);
        ResolveOverlappedDuplicates(context.DuplicateMonths);
    }

    private static void ResolveOverlappedDuplicates(IDictionary<int, List<IRawUiNodeElement>> duplicatesByKey)
    {
        // For each key, of two copies whose areas intersect, the larger is removed, keeping the
        // smallest nested node; on equal areas the later one goes.
        foreach (var pair in duplicatesByKey)
        {
            var duplicates = pair.Value;

            for (int i = 0; i < duplicates.Count - 1; i++)
            {
                for (int j = i + 1; j < duplicates.Count; j++)
                {
                    if (duplicates[i].Area.IntersectsWith(duplicates[j].Area))
                    {
                        // Example: a 40 by 40 cell and a 20 by 16 label both reading "5" leave
                        // only the label.
                        var index = duplicates[i].Area.Area() > duplicates[j].Area.Area() ? i : j;
                        duplicates.RemoveAt(index);
                        // When i is removed, i-- and break restart the inner loop on the element
                        // that moved into index i; when j is removed, j-- rechecks the element
                        // that moved into j.
                        if (index == i)
                        {
                            i--;
                            break;
                        }

                        j--;
                    }
                }
            }
        }
    }

    private static IReadOnlyList<string> GetInvariantMonthNames()
    {
        // The invariant culture gives 13 month names with an empty last entry, and likewise for
        // abbreviations; empties are dropped so 24 names remain, lowered and dot-free like node
        // text.
        var invariantMonthNames = CultureInfo.InvariantCulture.DateTimeFormat.MonthNames.ToList();
        invariantMonthNames.AddRange(CultureInfo.InvariantCulture.DateTimeFormat.AbbreviatedMonthNames);
        return invariantMonthNames.Where(m => !m.IsNullOrEmpty()).Select(m => m.ToLowerInvariant().Replace(".", string.Empty)).AsReadOnlyList();
    }

    /// <summary>
    /// Matches a year span header on the years screen, which TryGetEligibleNavigationButtons
    /// excludes from the button candidates.
    /// </summary>
    private static readonly Regex s_yearIntervalRegex = new Regex(@"\d{4}\s*-\s*\d{4}");
    private static readonly Regex s_yearRegex = new Regex(@"\b\d{4}\b");
    private static readonly Regex s_wordSeparatorRegex = new Regex(@"[\s,/]+");
    /// <summary>
    /// Built once when the class is first used and shared by all instances.
    /// </summary>
    private static readonly IReadOnlyList<string> s_invariantMonthNames = GetInvariantMonthNames();
}
