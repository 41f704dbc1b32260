/*
 * Date/time group filled through AddElement, one component and format at a time. It exposes
 * GetFormat and a day-month-year check.
 */
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Models;

internal interface IDateTimeGroupInfo : IGroupInfo
{
    string GetFormat();

    void AddElement(IRawUiNodeElement element, DateTimeComponentType component, string format);

    bool IsDayMonthYear();
}
