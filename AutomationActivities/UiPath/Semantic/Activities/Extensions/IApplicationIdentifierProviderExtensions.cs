/*
 * Looks up an application identifier from the indicated element's application, URL and browser
 * type; it returns null when the data is null or when the provider is null, which can happen
 * because an extension method can run on a null receiver.
 */
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class IApplicationIdentifierProviderExtensions
    {
        public static string? GetApplicationIdentifier(
            this IApplicationIdentifierProvider provider, IndicateElementData? indicatedData) => indicatedData == null
            ? null
            : provider?.GetApplicationIdentifier(indicatedData.Application, indicatedData.Url, indicatedData.BrowserType);
    }
}
