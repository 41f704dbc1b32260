/*
 * Declares date-time detection over web elements: date formats from an element, a label or child
 * elements, a date value from children, a DateTimeType from input type, class, aria-controls or
 * parent class, and a DateTimeComponentType from options, attributes or a value string.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Js;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDOMDateTimeService
{
    /// <summary>
    /// The web context argument may be omitted, in which case it is null.
    /// </summary>
    SemaDateTimeFormatInfo GetDateFormat(WebElementData element, WebContextData webContext = null);

    SemaDateTimeFormatInfo GetDateFormatFromLabel(string label);

    string GetDateFormatFromChildren(WebElementData[] children);

    string GetDateValueFromChildren(WebElementData[] children);

    DateTimeType GetNativeInputDateTimeType(WebElementData element);

    DateTimeType GetDateTimeTypeByClass(WebElementData element);

    /// <summary>
    /// The aria-controls and parent-class lookups take the DOMCache as well as the element, unlike
    /// the other type checks.
    /// </summary>
    DateTimeType GetDateTimeTypeByAriaControls(DOMCache cache, WebElementData element);

    DateTimeType GetDateRangeByParentClass(DOMCache cache, WebElementData element);

    DateTimeComponentType GetComponentTypeByOptions(WebElementData element);

    DateTimeComponentType GeComponentTypeByAttributes(WebElementData element);
    DateTimeComponentType GetComponentTypeByValue(string value);
}
