/*
 * Configuration entry identified by browser type, URL and application. Matches compares it with
 * another entry.
 */
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Models;

internal interface IConfigDataEntry
{
    NBrowserType BrowserType { get; }

    string Url { get; }

    string Application { get; }

    bool Matches(IConfigDataEntry configEntry);
}
