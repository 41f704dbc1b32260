using System;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// Names an application for the caches kept per application: a browser page by its browser, host
/// and path (query and fragment left out); a desktop application by its program. Lower case, so
/// the same page or program always gives the same name.
/// </summary>
internal class ApplicationIdentifierProvider : IApplicationIdentifierProvider
{
    public string GetApplicationIdentifier(string application, string url, NBrowserType browserType)
    {
        if (browserType == NBrowserType.None || string.IsNullOrWhiteSpace(url))
        {
            return application?.Trim().ToLowerInvariant();
        }

        var page = Uri.TryCreate(url.Trim(), UriKind.Absolute, out var uri) ? uri.Host + uri.AbsolutePath : url.Trim();
        return $"{browserType}:{page}".ToLowerInvariant();
    }
}
