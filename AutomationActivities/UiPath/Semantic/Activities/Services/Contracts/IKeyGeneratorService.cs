/*
 * Declares building a key string from browser type, browser URL and application.
 */
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IKeyGeneratorService
{
    string GetKey(NBrowserType browserType, string browserUrl, string application);
}
