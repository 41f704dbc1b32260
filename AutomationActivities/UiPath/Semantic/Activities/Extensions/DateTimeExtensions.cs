/*
 * Turns a past time into a localized relative phrase, picking the coarsest unit that fits:
 * seconds, minutes, hours, days, then a fixed far-past phrase.
 */
using System;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.Semantic.Activities.Extensions;

internal static class DateTimeExtensions
{
    public static string ToFriendlyTime(this DateTime dateTime)
    {
        // The difference is taken from the current UTC time, so the input is expected in UTC; a
        // future time gives a negative span and falls into the first branch.
        var diff = DateTime.UtcNow - dateTime;

        if (diff.TotalSeconds < 60)
            return UiPath_UIAutomationNext.JustNow;

        if (diff.TotalMinutes < 60)
        {
            // Truncates, so 90 seconds gives 1 and the single-minute phrase.
            var mins = (int)diff.TotalMinutes;
            if (mins <= 1) return UiPath_UIAutomationNext.AMinuteAgo;
            return string.Format(UiPath_UIAutomationNext.XMinsAgo, mins);
        }

        if (diff.TotalHours < 24)
        {
            var hours = (int)diff.TotalHours;
            if (hours <= 1) return UiPath_UIAutomationNext.AnHourAgo;
            return string.Format(UiPath_UIAutomationNext.XHrsAgo, hours);
        }

        // Inclusive up to 99 days; 36 hours truncates to 1 day and reads as yesterday.
        if (diff.TotalDays <= 99)
        {
            var days = (int)diff.TotalDays;
            if (days <= 1) return UiPath_UIAutomationNext.Yesterday;
            return string.Format(UiPath_UIAutomationNext.XDaysAgo, days);
        }
        else
        {
            return UiPath_UIAutomationNext.AWhileAgo;
        }
    }
}
