/*
 * Rejects Google Sheets URLs while Google Sheets support is turned off, throwing an
 * application-not-supported exception with a localized message; blank URLs return without any
 * check.
 */
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Properties;
using UiPath.Semantic.Activities.Exceptions;

namespace UiPath.Semantic.Activities.Services;

internal class UrlFilterService : IUrlFilterService
{
    private readonly IGoogleSheetsService _googleSheetsService;

    public UrlFilterService(IGoogleSheetsService googleSheetsService)
    {
        _googleSheetsService = googleSheetsService;
    }

    public async Task EnsureValid(string url)
    {
        if (string.IsNullOrWhiteSpace(url))
        {
            return;
        }

        // IsEnabled is tested first, so the asynchronous IsGoogleSheets lookup runs only when the
        // feature is off.
        if (!_googleSheetsService.IsEnabled && await _googleSheetsService.IsGoogleSheets(url))
        {
            throw new ApplicationNotSupportedException(UiPath_UIAutomationNext.GoogleSheetsNotSupported);
        }
    }
}
