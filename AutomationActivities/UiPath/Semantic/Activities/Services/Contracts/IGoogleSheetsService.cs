using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services.Contracts;

/// <summary>
/// Reads and writes Google Sheets; check IsEnabled first.
/// </summary>
internal interface IGoogleSheetsService : IExtractor<GoogleSheetsRequest>
{
    bool IsEnabled { get; }

    /// <summary>
    /// The config is optional and defaults to null.
    /// </summary>
    Task<bool> IsGoogleSheets(string url, GoogleSheetsConfig config = null);

    /// <summary>
    /// Returns the range selected in the sheet shown by the app node.
    /// </summary>
    Task<string> GetSelectedRangeAsync(IUiNodeX appNode, string url, CancellationToken token);

    Task WriteSchemaAsync(SchemaMatching schema, CancellationToken token);

    /// <summary>
    /// Authenticate on the Google Sheets (Can be used for logging and expecting a url to be loaded).
    /// </summary>
    /// <param name="indicateData">Information of logging</param>
    /// <param name="token">Cancellation token</param>
    /// <returns>True if indicated url is a Google Sheets file, otherwise false.</returns>
    Task<bool> AuthenticateAsync(IIndicatedData indicateData, CancellationToken token);
}
