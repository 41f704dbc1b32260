/*
 * Works out whether a DOM element holds a date or time and, if so, which .NET format string
 * describes it. Detection draws on the input type attribute, class names, aria-controls targets,
 * an enclosing date-range container, dropdown option lists and text attributes, and it splits
 * multi-part widgets into day, month and year components. GetDateFormat then turns the chosen
 * DateTimeType into a SemaDateTimeFormatInfo over the invariant culture. The children helpers join
 * the per-component formats or values of a multi-part widget with the delimiter found between
 * them. The only instance state is the OS culture source used for standard input types.
 */
using System.Globalization;
using System.Text;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;

namespace UiPath.Semantic.Activities.Services;

internal partial class DOMDateTimeService : IDOMDateTimeService
{
    /// <summary>
    /// Supplies the OS UI culture that GetDateFormat passes, together with the browser locale, when
    /// choosing the displayed format of a standard input type.
    /// </summary>
    private readonly IOSCultureInfo _osCultureInfo;
    
    public DOMDateTimeService(IOSCultureInfo osCultureInfo)
    {
        _osCultureInfo = osCultureInfo;
    }

    /// <summary>
    /// Resolution order: an explicit DateFormat on the element wins. Otherwise None yields null,
    /// Component types build a single-part format, and standard HTML input types take the
    /// locale-dependent displayed format. Anything else is inferred from the input value or
    /// placeholder. Every non-null result pairs the pattern with invariant format info.
    /// </summary>
    public SemaDateTimeFormatInfo GetDateFormat(WebElementData element, WebContextData webContext)
    {
        var invariantInfo = DateTimeFormatInfo.InvariantInfo;
        
        if (!string.IsNullOrWhiteSpace(element.DateFormat))
        {
            return new SemaDateTimeFormatInfo(element.DateFormat, invariantInfo);
        }

        var dateTimeType = element.DateTimeType;

        if (dateTimeType == DateTimeType.None)
            return null;

        if (dateTimeType == DateTimeType.Component)
            return new SemaDateTimeFormatInfo(GetFormatForDateTimeComponentType(element), invariantInfo);

        if (dateTimeType.IsStandardDateTimeType())
        {
            // Update the standard format based on current browser language.
            var displayedFormat = dateTimeType.GetDisplayedStandardFormat(webContext?.BrowserLocale,
                _osCultureInfo.CurrentUICulture);
            // An empty displayed format is reported as no format rather than being wrapped.
            return displayedFormat.IsNullOrEmpty()
                ? null
                : new SemaDateTimeFormatInfo(displayedFormat, invariantInfo);
        }

        // Passes false for allowAmbiguity, whereas GetNativeInputDateTimeType passes true when it
        // only needs to detect the type.
        return !TryInferFormat(element, false, out var inferFormat)
            ? null
            : inferFormat;
    }

    /// <summary>
    /// Matches the label case-insensitively against fixed numeric patterns; the first contained
    /// pattern wins and is returned in its .NET casing, so a label "Birth date (DD.MM.YYYY)" gives
    /// "dd.MM.yyyy".
    /// </summary>
    public SemaDateTimeFormatInfo GetDateFormatFromLabel(string label)
    {
        if (label.IsNullOrEmpty())
            return null;
        var dateFormats = GetDateFormats();
        foreach (var format in dateFormats)
        {
            if (label.ToLower().Contains(format.ToLower()))
            {
                return new SemaDateTimeFormatInfo(format, DateTimeFormatInfo.InvariantInfo);
            }
        }

        return null;
    }

    /// <summary>
    /// Builds one pattern for a multi-part widget: each input child contributes its component
    /// format, joined by the delimiter found among the text children, so day, numeric month and
    /// year inputs separated by "/" give "dd/MM/yyyy".
    /// </summary>
    public string GetDateFormatFromChildren(WebElementData[] children)
    {
        return GetDatePropertyFromChildren(children, GetFormatForDateTimeComponentType);
    }

    /// <summary>
    /// Joins the same way as GetDateFormatFromChildren but uses each input's current value, so
    /// "05", "03" and "2024" with "-" between them give "05-03-2024".
    /// </summary>
    public string GetDateValueFromChildren(WebElementData[] children)
    {
        return GetDatePropertyFromChildren(children, child => child.InputValue);
    }

    /// <summary>
    /// Only input tags that are neither radio nor checkbox qualify. A recognized type attribute,
    /// compared case-insensitively, maps directly to its standard type. Any other type, such as
    /// text, falls through to the value checks, where either a valid date value or a format
    /// inferred from value or placeholder marks it as a generic Date.
    /// </summary>
    public DateTimeType GetNativeInputDateTimeType(WebElementData element)
    {
        if (!element.IsInputByTag())
            return DateTimeType.None;

        if (element.IsRadioByType() || element.IsCheckboxByType())
            return DateTimeType.None;

        if (!string.IsNullOrWhiteSpace(element.Type))
        {
            switch (element.Type.ToLowerInvariant())
            {
                case "date":
                    return DateTimeType.DateStandardType;
                case "datetime-local":
                    return DateTimeType.DatetimeLocalStandardType;
                case "time":
                    return DateTimeType.TimeStandardType;
                case "week":
                    return DateTimeType.WeekStandardType;
                case "month":
                    return DateTimeType.MonthStandardType;
            }
        }
        
        if (element.IsValidDateByValue)
            return DateTimeType.Date;

        return !TryInferFormat(element, true, out _)
            ? DateTimeType.None
            : DateTimeType.Date;
    }

    /// <summary>
    /// Does a case-insensitive substring match over the whole class attribute, so a class such as
    /// "mat-datepicker-input" counts as Date; only Date or None is returned.
    /// </summary>
    public DateTimeType GetDateTimeTypeByClass(WebElementData element)
    {
        if (string.IsNullOrWhiteSpace(element.Class))
            return DateTimeType.None;

        var value = element.Class.ToLowerInvariant();
        return value.Contains("datetime")
               || value.Contains("datepicker")
               || value.Contains("date-time")
               || value.Contains("date-picker")
               || value.Contains("dateinput")
               || value.Contains("date-input")
            ? DateTimeType.Date
            : DateTimeType.None;
    }
    
    /// <summary>
    /// When aria-controls names an element found in the cache, that element's classes alone decide
    /// the result, even if they yield None. Only when no such element is cached is the attribute
    /// value itself checked for a datepicker or date-picker token.
    /// </summary>
    public DateTimeType GetDateTimeTypeByAriaControls(DOMCache cache, WebElementData element)
    {
        if (string.IsNullOrWhiteSpace(element.AriaControls))
            return DateTimeType.None;

        // Check the datetime by datepicker classes of the correct item
        if (cache.TryGetElementById(element.AriaControls, out var item))
            return GetDateTimeTypeByClass(item);

        // Check the datetime by datepicker value of attribute 'aria-controls'
        return element.AriaControls.ContainsValueBySeparator("datepicker") || element.AriaControls.ContainsValueBySeparator("date-picker")
            ? DateTimeType.Date
            : DateTimeType.None;
    }

    /// <summary>
    /// Returns DateRange when FindParent locates an ancestor whose class contains "daterangeinput";
    /// a second condition passed along compares an ancestor's height with twice the element's
    /// height.
    /// </summary>
    public DateTimeType GetDateRangeByParentClass(DOMCache cache, WebElementData element)
    {
        var parent = cache.FindParent(element, 
            p => p.ClassContains("daterangeinput"), 
            p => p.AbsoluteRegion.Height > element.AbsoluteRegion.Height * 2);

        return parent is not null
            ? DateTimeType.DateRange
            : DateTimeType.None;
    }

    /// <summary>
    /// Classifies a select-like element from its option list. Year is tested before month and month
    /// before day, so 12 valid years plus a prompt pass both the year and month tests and are
    /// reported as Year. Day lists need 28 to 32 entries and so never collide with the 12-or-13
    /// month test.
    /// </summary>
    public DateTimeComponentType GetComponentTypeByOptions(WebElementData element)
    {
        if (element.OptionsAsString.IsNullOrWhiteSpace())
            return DateTimeComponentType.None;

        var options = element.GetOptions();

        var isDay = IsDay(options);
        var isMonth = IsMonth(options);
        var isYear = IsYear(options);

        if (!isDay && !isMonth && !isYear)
            return DateTimeComponentType.None;
        
        if (isYear)
            return DateTimeComponentType.Year;
        
        if (isMonth)
            return DateTimeComponentType.Month;
        
        return DateTimeComponentType.Day;
    }

    public DateTimeComponentType GetComponentTypeByValue(string value)
    {
        return !TryGetComponentTypeByValue(value, out var componentType)
            ? DateTimeComponentType.None
            : componentType;
    }

    /// <summary>
    /// Tries the sources in a fixed order (input value, placeholder, hidden label, title,
    /// aria-label, anchor text, then class) and returns the first hit. Each value must equal a
    /// keyword or token as a whole, so a placeholder "YYYY" gives Year but "DD/MM/YYYY" gives
    /// nothing.
    /// </summary>
    public DateTimeComponentType GeComponentTypeByAttributes(WebElementData element)
    {
        return TryGetComponentTypeByValue(element.InputValue, out var componentType)
               || TryGetComponentTypeByValue(element.Placeholder, out componentType)
               || TryGetComponentTypeByValue(element.HiddenLabel, out componentType)
               || TryGetComponentTypeByValue(element.Title, out componentType)
               || TryGetComponentTypeByValue(element.AriaLabel, out componentType)
               || TryGetComponentTypeByValue(element.MainAutoAnchor?.Text, out componentType)
               || TryGetComponentTypeByClass(element.Class?.ToLowerInvariant(), out componentType)
            ? componentType
            : DateTimeComponentType.None;
    }

    private static bool TryGetComponentTypeByClass(string className, out DateTimeComponentType type)
    {
        type = DateTimeComponentType.None;
        
        if (string.IsNullOrWhiteSpace(className))
            return false;

        // Splits on single spaces and compares each class name exactly with the word synonyms
        // only, not the format tokens; the first matching class name decides, so "picker month"
        // gives Month.
        var splittedClass = className.Split(' ');
        foreach (var item in splittedClass)
        {
            if (GetDaySynonyms().Contains(item))
            {
                type = DateTimeComponentType.Day;
                return true;
            }

            if (GetMonthSynonyms().Contains(item))
            {
                type = DateTimeComponentType.Month;
                return true;
            }

            if (GetYearSynonyms().Contains(item))
            {
                type = DateTimeComponentType.Year;
                return true;
            }
        }

        return false;
    }
    
    private static bool TryGetComponentTypeByValue(string value, out DateTimeComponentType type)
    {
        type = DateTimeComponentType.None;
        
        if (string.IsNullOrWhiteSpace(value))
            return false;
        
        // Lowercases, then requires an exact match, testing day before month before year.
        var input = value.ToLowerInvariant();

        if (IsDay(input))
        {
            type = DateTimeComponentType.Day;
            return true;
        }

        if (IsMonth(input))
        {
            type = DateTimeComponentType.Month;
            return true;
        }

        if (IsYear(input))
        {
            type = DateTimeComponentType.Year;
            return true;
        }

        return false;
    }

    private static string GetFormatForDateTimeComponentType(WebElementData element)
    {
        // Returns an empty string when the element is not a component or its component type is
        // None, which leaves an empty segment when GetDatePropertyFromChildren joins the parts.
        if (element.DateTimeType != DateTimeType.Component)
            return string.Empty;

        if (element.DateTimeComponentType == DateTimeComponentType.Day)
            return GetDayFormat(element);

        if (element.DateTimeComponentType == DateTimeComponentType.Month)
            return GetMonthFormat(element);

        if (element.DateTimeComponentType == DateTimeComponentType.Year)
            return GetYearFormat(element);

        return string.Empty;
    }
    
    private static bool TryInferFormat(WebElementData element, bool allowAmbiguity, out SemaDateTimeFormatInfo formatInfo)
    {
        // Tries the input value first and falls back to the placeholder only when that fails.
        // Success means a non-blank format came back; formatInfo holds whatever the last attempt
        // produced.
        if (!DateTimeHelper.TryGetFormat(element.InputValue, allowAmbiguity, out formatInfo))
            DateTimeHelper.TryGetFormat(element.Placeholder, allowAmbiguity, out formatInfo);
        
        return !string.IsNullOrWhiteSpace(formatInfo?.Format);
    }

    /// <summary>
    /// These three characters are the only separators recognized between the parts of a multi-part
    /// date widget.
    /// </summary>
    private static readonly string[] s_delimiters = { "/", "-", "." };

    /// <summary>
    /// Order matters to GetDateFormatFromLabel, which returns the first pattern the label contains.
    /// </summary>
    private static string[] GetDateFormats()
    {
        return new[]
        {
            "dd/MM/yyyy",
            "dd.MM.yyyy",
            "dd-MM-yyyy",
            "MM/dd/yyyy",
            "MM.dd.yyyy",
            "MM-dd-yyyy",
        };
    }
    
    #region Format

    private static string GetDayFormat(WebElementData element)
    {
        // The element is not consulted; a day component always gets the two-digit pattern.
        return "dd";
    }

    /// <summary>
    /// The input value wins over the placeholder. A month written in letters, such as "Jan" or the
    /// token "mmm", gives "MMM"; otherwise "MM".
    /// </summary>
    private static string GetMonthFormat(WebElementData element)
    {
        var value = string.IsNullOrWhiteSpace(element.InputValue)
            ? element.Placeholder
            : element.InputValue;

        if (string.IsNullOrWhiteSpace(value))
            return "MM";

        var token = value.Trim().ToLowerInvariant();
        // "Jan" gives "MMM". "03" gives "MM" because digits are not letters. "mm" gives "MM"
        // because it is a standard numeric token, even though it is all letters.
        return token == "mmm" || (!GetStandardMonthFormats().Contains(token) && token.All(char.IsLetter))
            ? "MMM"
            : "MM";
    }

    private static string GetYearFormat(WebElementData element)
    {
        var value = string.IsNullOrWhiteSpace(element.InputValue)
            ? element.Placeholder
            : element.InputValue;

        if (string.IsNullOrWhiteSpace(value))
            return "yyyy";

        var standardFormats = GetStandardYearFormats();
        // Compares exactly with "yy" and "yyyy" after lowercasing, so "YY" gives "yy". Otherwise
        // the untrimmed length decides, so "24" gives "yy" and "2024" gives "yyyy".
        var index = standardFormats.IndexOf(f => f == value.ToLowerInvariant());
        return index > -1
            ? standardFormats[index]
            : value.Length == 2
                ? "yy"
                : "yyyy";
    }

    #endregion

    #region Component type

    private static bool IsDay(string input)
    {
        return GetDaySynonyms().Contains(input)
            || GetDayFormats().Contains(input);
    }

    private static bool IsMonth(string input)
    {
        return GetMonthSynonyms().Contains(input)
            || GetMonthFormats().Contains(input);
    }

    private static bool IsYear(string input)
    {
        return GetYearSynonyms().Contains(input)
            || GetYearFormats().Contains(input);
    }
    
    private static bool IsDay(string[] options)
    {
        // Usually day is represented from 1 to 30/31 value
        if (options.Length < 28 || options.Length > 32)
            return false;

        // Usually day starts from 1, and it could also start from 01
        var index = options.IndexOf(o => o is "1" or "01");
        if (index == -1)
            return false;

        // Check if all options are valid day values
        var day = 1;
        for (var i = index + 1; i < options.Length; i++)
        {
            day++;
            if (options[i] != day.ToString())
                return false;
        }

        return true;
    }

    private static bool IsMonth(string[] options)
    {
        // Only the count is tested: 12 months, or 13 when there is one extra entry such as a
        // prompt.
        return options.Length is 12 or 13;
    }

    private static bool IsYear(string[] options)
    {
        if (options.Length < 5)
            return false;

        // The number of options valid by Year format
        var validOptionsCount = options.Count(o =>
        {
            var year = 0;
            if (o.Length != 4 || !int.TryParse(o, out year))
                return false;

            // A valid Year should be in a range from 1000 to 2200
            return year is >= 1000 and <= 2200;
        });

        // Allows at most one entry that is not a year, such as a prompt option: 7 options with 6
        // in-range years pass, but 7 options with only 5 do not.
        return options.Length == validOptionsCount + 1 || options.Length == validOptionsCount;
    }

    #region Day

    private static string[] GetDaySynonyms()
    {
        return new[] { "day" };
    }
    
    /// <summary>
    /// Value matching accepts this extra token alongside the standard one.
    /// </summary>
    private static string[] GetDayFormats()
    {
        return GetStandardDayFormats().Union(new[] { "zz" }).ToArray();
    }

    private static string[] GetStandardDayFormats()
    {
        return new[] { "dd" };
    }

    #endregion

    #region Month

    private static string[] GetMonthSynonyms()
    {
        return new[] { "month" };
    }
    
    private static string[] GetMonthFormats()
    {
        return GetStandardMonthFormats().Union(new[] { "ll" }).ToArray();
    }

    private static string[] GetStandardMonthFormats()
    {
        // GetMonthFormat relies on this list to keep "mm" numeric even though it is all letters.
        return new[] { "mm", "mmm" };
    }

    #endregion

    #region Year

    private static string[] GetYearSynonyms()
    {
        return new[] { "year" };
    }

    private static string[] GetYearFormats()
    {
        return GetStandardYearFormats().Union(new[] { "aaaa" }).ToArray();
    }

    private static string[] GetStandardYearFormats()
    {
        // GetYearFormat returns a matching entry unchanged as the pattern.
        return new[] { "yy","yyyy" };
    }

    #endregion
    
    #endregion

    /// <summary>
    /// Collects text children whose whole text is one of the delimiters, then prefers "/" over "-"
    /// over the rest, so children "/" and "." give "/". When none is found, a space is used.
    /// </summary>
    private static string GetDelimiter(WebElementData[] children)
    {
        var delimiterSet = new HashSet<string>();
        foreach (var el in children.Where(f => f.IsValidTextElement()))
        {
            var text = el.InnerText;
            var exists = s_delimiters.IndexOf(d => d == text) != -1;
            if (exists)
                delimiterSet.Add(text);
        }

        if (!delimiterSet.Any())
            return " ";

        if (delimiterSet.Contains("/"))
            return "/";

        if (delimiterSet.Contains("-"))
            return "-";

        return delimiterSet.FirstOrDefault();
    }

    /// <summary>
    /// Only input children contribute parts, in array order, with the delimiter placed between
    /// consecutive parts; with no inputs the result is an empty string.
    /// </summary>
    private static string GetDatePropertyFromChildren(WebElementData[] children, Func<WebElementData, string> getChildrenPropertyFunc)
    {
        var delimiter = GetDelimiter(children);
        var inputElements = children.Where(f => f.IsInputElement()).ToArray();;
        var sb = new StringBuilder();
        for (int i = 0; i < inputElements.Length; i++)
        {
            var el = inputElements[i];
            if (i != 0) sb.Append(delimiter);
            sb.Append(getChildrenPropertyFunc(el));
        }

        return sb.ToString();
    }
}
