/*
 * Gathers what is found while scanning a calendar widget. Numbers and month names go into unique
 * and duplicate maps keyed by value. Buttons, icons, text nodes, navigation buttons, the detected
 * screen type and its x ranges, and the shown month and year are kept as well. The constructor
 * builds the list of month names for the browser's culture, used to recognize month text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Calendar.Models;

internal class CWExtractionContext
{
    /// <summary>
    /// Keyed by numeric value; each list holds every element that shares that value.
    /// </summary>
    public IDictionary<int, List<IRawUiNodeElement>> DuplicateNumericValues { get; } = new Dictionary<int, List<IRawUiNodeElement>>();

    public IDictionary<int, IRawUiNodeElement> UniqueNumericValues { get; } = new Dictionary<int, IRawUiNodeElement>();

    public IDictionary<int, List<IRawUiNodeElement>> DuplicateMonths { get; } = new Dictionary<int, List<IRawUiNodeElement>>();

    public IDictionary<int, IRawUiNodeElement> UniqueMonths { get; } = new Dictionary<int, IRawUiNodeElement>();

    public List<IRawUiNodeElement> Buttons { get; } = new List<IRawUiNodeElement>();

    public List<IRawUiNodeElement> Icons { get; } = new List<IRawUiNodeElement>();

    public List<IRawUiNodeElement> TextNodes { get; } = new List<IRawUiNodeElement>();

    public CWNavigationButtons NavigationButtons { get; } = new CWNavigationButtons();

    /// <summary>
    /// -1 marks that no x coordinate has been set.
    /// </summary>
    public int WeeksXCoord { get; set; } = -1;

    public CWExtractionContext(string browserLocale)
    {
        var browserCulture = browserLocale.GetBrowserCultureOrDefault();
        // Full month names come first, then abbreviated ones; the .NET arrays end with an empty
        // thirteenth entry, which the filter below drops.
        var monthNames = browserCulture.DateTimeFormat.MonthNames.ToList();
        monthNames.AddRange(browserCulture.DateTimeFormat.AbbreviatedMonthNames);

        // Names are lower-cased invariantly with dots removed, so an abbreviation like "Jan."
        // becomes "jan".
        BrowserLocaleMonthNames = monthNames
            .Where(m => !m.IsNullOrEmpty())
            .Select(m => m.ToLowerInvariant().Replace(".", string.Empty))
            .AsReadOnlyList();
    }

    public IReadOnlyList<string> BrowserLocaleMonthNames { get; set; }

    public CWScreenType ScreenType { get; set; }

    public Dictionary<CWScreenType, CWScreenXRange> ScreensXRange { get; set; }

    public CWTransitionElement MonthOnCalendar { get; set; }

    public CWTransitionElement YearOnCalendar { get; set; }
}
