/*
 * Derives a string key for a target: browser targets are keyed by "browser" plus the URL trimmed
 * to scheme, host and path, and other targets by application name, hashed with a non-randomized
 * hash.
 */
using System;
using System.Diagnostics;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using IKeyGeneratorService = UiPath.Semantic.Activities.Services.Contracts.IKeyGeneratorService;

namespace UiPath.Semantic.Activities.Services;

internal class KeyGeneratorService : IKeyGeneratorService
{
    public string GetKey(NBrowserType browserType, string browserUrl, string application)
    {
        bool isBrowser = browserType != NBrowserType.None;
        string url = browserUrl;
        try
        {
            var domain = new UriBuilder(browserUrl).Uri.GetLeftPart(UriPartial.Path);
            if (!domain.IsNullOrEmpty()) url = domain;
        }
        catch (Exception ex)
        {
            ex.Trace(TraceEventType.Information);
        }

        // The private overload returns null for an empty application name; the "browser" prefix
        // keeps browser values non-empty.
        return GetKey(isBrowser ? "browser" + url : application)!;
    }

    private string? GetKey(string value)
    {
        // The non-randomized hash gives the same key across process runs, unlike
        // string.GetHashCode.
        if (value.IsNullOrEmpty()) return null;

        // Backward compatibility to keep generating the same GetHashCode as before
        return value
            .GetNonRandomizedHashCode()
            .ToString();
    }
}
