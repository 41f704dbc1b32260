/*
 * Declares a synchronous mapping from application, URL and browser type to an identifier string.
 */
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IApplicationIdentifierProvider
{
    string GetApplicationIdentifier(string application, string url, NBrowserType browserType);
}
