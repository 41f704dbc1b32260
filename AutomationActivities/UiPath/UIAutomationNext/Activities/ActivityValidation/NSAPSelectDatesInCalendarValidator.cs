/*
 * Validates an SAP calendar date-selection activity in two stages: first the select type must be
 * set, then the date fields that type calls for must be set. A single date needs Date, an interval
 * needs StartDate and EndDate, and a week needs Year and Week. Fields that belong to other
 * selection types are not examined, so leftover values in them never produce messages.
 */
using System.Collections.Generic;
using System.Activities;

using UiPath.Shared.Activities;

using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityValidation;

internal class NSAPSelectDatesInCalendarValidator : IActivityValidator
{
    public bool IsEnabled => true;

    public IEnumerable<ActivityValidationMessage> Validate(Activity activity)
    {
        NSAPSelectDatesInCalendar nsapSelectDatesInCalendar = (NSAPSelectDatesInCalendar)activity;

        // When the select type is missing, the field checks are skipped entirely, so only this one
        // error is reported.
        if (nsapSelectDatesInCalendar.SelectType == null || nsapSelectDatesInCalendar.SelectType.IsEmpty())
        {
            yield return ActivityValidationMessage.MissingRequiredFieldError(
                UiPath_UIAutomationNext.PropertySAPSelectDatesInCalendarSelect,
                nameof(NSAPSelectDatesInCalendar.SelectType));
        }
        else if (nsapSelectDatesInCalendar.SelectType.TryGetEnumValue(out NDateSelectionType selectType))
        {
            // Reached only when the select type reads as an NDateSelectionType; if TryGetEnumValue
            // fails, nothing more is yielded, and a value with no case below also yields nothing.
            switch (selectType)
            {
                case NDateSelectionType.NDateSelectionType_SingleDate:
                    // Only presence is checked; the date value is not parsed.
                    if (nsapSelectDatesInCalendar.Date.IsEmpty())
                    {
                        yield return ActivityValidationMessage.MissingRequiredFieldError(
                            UiPath_UIAutomationNext.PropertySAPSelectDatesInCalendarDate,
                            nameof(NSAPSelectDatesInCalendar.Date));
                    }

                    break;
                case NDateSelectionType.NDateSelectionType_DateInterval:
                    // Start and end are checked separately, so an interval with neither set yields
                    // two errors.
                    if (nsapSelectDatesInCalendar.StartDate.IsEmpty())
                    {
                        yield return ActivityValidationMessage.MissingRequiredFieldError(
                            UiPath_UIAutomationNext.PropertySAPSelectDatesInCalendarStartDate,
                            nameof(NSAPSelectDatesInCalendar.StartDate));
                    }

                    if (nsapSelectDatesInCalendar.EndDate.IsEmpty())
                    {
                        yield return ActivityValidationMessage.MissingRequiredFieldError(
                            UiPath_UIAutomationNext.PropertySAPSelectDatesInCalendarEndDate,
                            nameof(NSAPSelectDatesInCalendar.EndDate));
                    }

                    break;
                case NDateSelectionType.NDateSelectionType_Week:
                    // Year and Week are checked independently; a week with only Year set yields
                    // just the Week error.
                    if (nsapSelectDatesInCalendar.Year.IsEmpty())
                    {
                        yield return ActivityValidationMessage.MissingRequiredFieldError(
                            UiPath_UIAutomationNext.PropertySAPSelectDatesInCalendarYear,
                            nameof(NSAPSelectDatesInCalendar.Year));
                    }

                    if (nsapSelectDatesInCalendar.Week.IsEmpty())
                    {
                        yield return ActivityValidationMessage.MissingRequiredFieldError(
                            UiPath_UIAutomationNext.PropertySAPSelectDatesInCalendarWeek,
                            nameof(NSAPSelectDatesInCalendar.Week));
                    }

                    break;
            }
        }
    }
}
