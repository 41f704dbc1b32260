/*
 * Connects to a single Google spreadsheet, identified by its URL, and runs reads and batch updates
 * against it. Initialize must succeed before any other call does real work: until it does, the
 * reads return null and the updates only log a warning. Sign-in tries each locally stored
 * credential, then a brand-new one, in most-recently-used order. The first account that can open
 * the spreadsheet supplies the SheetsService, the spreadsheet metadata and the sheet title. That
 * usage order is kept in a static list shared by every instance in the process.
 */
using System.Diagnostics;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Http;
using Google.Apis.Sheets.v4;
using Google.Apis.Sheets.v4.Data;
using Google.Apis.Util.Store;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.GoogleSheets.Helpers;
using UiPath.Semantic.Activities.Services.GoogleSheets.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.Semantic.Activities.Services.GoogleSheets.Services;

internal class GoogleSheetsApiService : IGoogleSheetsApiService
{
    /// <summary>
    /// Holds user keys with the most recent successful sign-in first. OrderUsingMRU reads it and
    /// UpdateMRU rewrites it.
    /// </summary>
    private static readonly List<string> s_mruList = [];

    private readonly IUiNodeX _browserNode;
    private readonly IServerConfigurationService _configurationService;
    private readonly IDriverBrowserService _driverBrowserService;
    private readonly IPersistenceService _persistenceService;
    private readonly IFileSystemService _fileSystemService;
    private readonly IGoogleSheetsUserConsentService _userConsentService;
    private readonly ITaggedLogger? _logger;

    private SheetsService? _sheetsService;

    public GoogleSheetsApiService(
        string url,
        IUiNodeX browserNode,
        IDriverBrowserService driverBrowserService,
        IServerConfigurationService configurationService,
        IPersistenceService persistenceService,
        IFileSystemService fileSystemService,
        ITaggedLoggerFactory? factory,
        IGoogleSheetsUserConsentService userConsentService)
    {
        _browserNode = browserNode;
        _driverBrowserService = driverBrowserService;
        _configurationService = configurationService;
        _persistenceService = persistenceService;
        _fileSystemService = fileSystemService;
        _userConsentService = userConsentService;

        _logger = factory?.Create<GoogleSheetsApiService>();

        // Both identifiers come from the URL once. SheetId later picks the sheet whose title
        // becomes SheetName.
        SpreadSheetId = GoogleUrlHelper.GetSpreadsheetId(url);
        SheetId = GoogleUrlHelper.GetSheetId(url);
    }

    public string SpreadSheetId { get; }
    public string? SheetName { get; set; }
    public int SheetId { get; }
    public Spreadsheet? SpreadSheet { get; set; }

    /// <summary>
    /// Named ranges defined in the loaded spreadsheet take priority, matched by exact name. Any
    /// other text is parsed as a range string. Without a loaded SpreadSheet, only the parsing path
    /// is used.
    /// </summary>
    public CellRange ResolveRange(string toResolveRange)
    {
        _logger?.Debug?.Write($"Resolving range: '{toResolveRange}'");

        if (SpreadSheet?.NamedRanges?.
                FirstOrDefault(r => r.Name == toResolveRange)?.Range is
            { } nameRange)
        {
            _logger?.Debug?.Write("   NamedRange resolved.");
            return RangeHelpers.ToCellRange(nameRange);
        }

        return SheetsRangeConverter.FromString(toResolveRange);
    }


    public async Task<Sheet?> GetDataAsync(IEnumerable<CellRange>? ranges, bool includeGridData, CancellationToken token)
    {
        // The read goes to the service chosen during Initialize. Only the first sheet of the
        // response is returned.
        var spreadSheet = await GetSpreadsheet(_sheetsService, ranges, includeGridData, token);
        return spreadSheet?.Sheets?.FirstOrDefault();
    }

    public async Task UpdateSheetAsync(BatchUpdateSpreadsheetRequest request, CancellationToken token)
    {
        _logger?.Debug?.Write($"Update sheets : Requests [{request.Requests?.Count}]");
        if (_sheetsService is null)
        {
            _logger?.Warning?.Write("Sheets service is null.");
            return;
        }

        var updateRequest = _sheetsService.Spreadsheets.BatchUpdate(request, SpreadSheetId);
        // The counter is bumped before the request runs, so failed calls are counted too.
        GoogleSheetsExecutionStats.UpdateSpreadsheetCalled();
        await updateRequest.ExecuteAsync(token);
    }

    public async Task UpdateDataAsync(BatchUpdateValuesRequest request, CancellationToken token)
    {
        if (_sheetsService is null)
        {
            _logger?.Warning?.Write("Sheets service is null.");
            return;
        }

        var updateRequest = _sheetsService.Spreadsheets.Values.BatchUpdate(request, SpreadSheetId);
        GoogleSheetsExecutionStats.UpdateValuesCalled();

        try
        {
            await updateRequest.ExecuteAsync(token);
        }
        catch (Google.GoogleApiException ex) when ((int)ex.HttpStatusCode is 403)
        {
            _logger?.Debug?.Write(ex.Message);
            throw new GoogleSheetsForbiddenException(UiPath_UIAutomationNext.GoogleSheetsEditorRoleRequired);
        }
    }

    public void Dispose()
    {
        _sheetsService?.Dispose();
    }

    public async Task<bool> Initialize(CancellationToken token)
    {
        // A missing Google Sheets server configuration makes initialization report false without
        // trying to sign in.
        var googleServerConfig = await _configurationService.GetAsync<GoogleSheetsConfig>(ServerConfigurationKey.GoogleSheets, token);
        if (googleServerConfig is null)
        {
            return false;
        }

        (SheetsService? sheetsService, Spreadsheet? spreadSheet) = await DoAuthentication(googleServerConfig, token);
        if (sheetsService is null)
        {
            _logger?.Warning?.Write("Sheets service is null.");
            return false;
        }

        _sheetsService = sheetsService;
        // The sheet is matched by the numeric ID taken from the URL. If none matches, SheetName is
        // null.
        var sheet = spreadSheet?.Sheets?.FirstOrDefault(c => c.Properties?.SheetId == SheetId);
        SpreadSheet = spreadSheet;
        SheetName = sheet?.Properties?.Title;

        return true;
    }

    /// <summary>
    /// Returns the first service that both obtains a credential and reads the spreadsheet. A null
    /// credential or a cancelled token ends the search with (null, null), and Initialize then
    /// returns false. A 403 or a token error moves on to the next user. A quota error or any other
    /// exception ends sign-in with an exception.
    /// </summary>
    private async Task<Tuple<SheetsService?, Spreadsheet?>> DoAuthentication(GoogleSheetsConfig googleConfiguration, CancellationToken token)
    {
        // Records the service discarded after the last 403. The check after the loop uses it to
        // tell an untested or rejected result from a working one.
        SheetsService? disposedSheetsService = null;

        SheetsService? sheetsService = default;
        Spreadsheet? spreadSheet = default;
        var authorizedUsers = GetGoogleSheetAuthenticatedUsers();
        authorizedUsers = OrderUsingMRU(authorizedUsers);

        foreach (var authorizedUser in authorizedUsers)
        {
            try
            {
                _logger?.Debug?.Write($"Try login with credential '{authorizedUser}'.");

                var credential = await GetCredential(googleConfiguration, authorizedUser, token);
                if (credential is null || token.IsCancellationRequested)
                {
                    return new(null, null);
                }

                sheetsService = new SheetsService(new()
                {
                    HttpClientInitializer = credential,
                    ApplicationName = googleConfiguration.AppName,
                });
                // Reading the spreadsheet here is what proves access. A 403 from this call is
                // caught below, and only a successful read reaches UpdateMRU.
                spreadSheet = await GetSpreadsheet(sheetsService, null, false, token);
                UpdateMRU(authorizedUser);
                _logger?.Debug?.Write("   Valid credentials found.");
                break;
            }
            catch (Google.GoogleApiException ex) when ((int)ex.HttpStatusCode is 403) // means the account that is authorized is not the one that has access to the spreadsheet
            {
                _logger?.Debug?.Write("   Credentials not valid.");
                sheetsService?.Dispose();
                disposedSheetsService = sheetsService;
                continue;
            }
            catch (Google.Apis.Auth.OAuth2.Responses.TokenResponseException exc)
            {
                _logger?.Debug?.Write(exc.Message);
                continue;
            }
            catch (Google.GoogleApiException ex) when (ex.HttpStatusCode.IsTooManyRequests())
            {
                throw new SemaException(UiPath_UIAutomationNext.GoogleSheetsQuotaLimitReached);
            }
            catch (Exception exc)
            {
                exc.Trace(TraceEventType.Error);
                sheetsService?.Dispose();
                ThrowSignInFailedException();
            }
        }

        // This is true when no attempt succeeded. Either the last service created was rejected
        // with a 403, or none was created and both are null, for instance when every user fails
        // with a token error.
        if (sheetsService == disposedSheetsService)
        {
            ThrowSignInFailedException();
        }

        return new(sheetsService, spreadSheet);
    }

    private Task<Spreadsheet?> GetSpreadsheet(SheetsService? sheetsService, IEnumerable<CellRange>? ranges, bool includeGridData, CancellationToken token)
    {
        if (sheetsService is null)
        {
            _logger?.Warning?.Write("Sheets service is null.");
            return Task.FromResult((Spreadsheet?)null);
        }

        var request = sheetsService.Spreadsheets.Get(SpreadSheetId);
        // Ranges are sent as strings. Leaving Ranges unset requests the whole spreadsheet.
        if (ranges is not null)
            request.Ranges = new(ranges.Select(SheetsRangeConverter.ToString));

        request.IncludeGridData = includeGridData;
        GoogleSheetsExecutionStats.GetDataCalled();
        return request.ExecuteAsync(token);
    }

    private async Task<UserCredential?> GetCredential(GoogleSheetsConfig googleSheetsConfig, string user, CancellationToken token)
    {
        // The receiver handles the browser side of the consent flow. It is closed in the finally
        // block whether authorization succeeds, fails or is cancelled.
        var googleReceiver = new GoogleServerCodeReceiver(_browserNode, _driverBrowserService, _userConsentService);
        try
        {
            var dataStore = new FileDataStore(_persistenceService.GetFolderPath(PersistenceFolderType.GoogleAuthentication), false);

            var googleApiAuth = new ClientSecrets
            {
                ClientId = googleSheetsConfig.ClientId,
                ClientSecret = googleSheetsConfig.ClientSecret,
            };

            // The linked source lets the receiver cancel authorization through the attached
            // callback, while still following the caller's token.
            var tokenSource = CancellationTokenSource.CreateLinkedTokenSource(token);
            googleReceiver.Attach(tokenSource.Cancel);

            // The user string is the key under which the token is stored in the data store.
            // Reusing a stored key can skip the browser prompt.
            var credential = await GoogleWebAuthorizationBroker.AuthorizeAsync(
                googleApiAuth,
                googleSheetsConfig.Scopes!,
                user,
                tokenSource.Token,
                dataStore,
                googleReceiver);

            return credential;
        }
        finally
        {
            await googleReceiver.CloseTabAsync();
        }
    }

    private IReadOnlyList<string> GetGoogleSheetAuthenticatedUsers()
    {
        var availableUsers = new List<string>();
        var rootPath = _persistenceService.GetFolderPath(PersistenceFolderType.GoogleAuthentication);
        if (_fileSystemService.TryGetFiles(rootPath, "*", out var files))
        {
            foreach (var file in files)
            {
                // Only the part of the file name from the last "credential_" onward is kept as the
                // user key. Files without that marker are ignored.
                var index = file.LastIndexOf("credential_", StringComparison.OrdinalIgnoreCase);
                if (index >= 0)
                {
                    availableUsers.Add(file.Substring(index));
                }
            }
        }

        // A fresh random key is always added, so the list is never empty and a new sign-in is
        // possible when no stored credential works.
        availableUsers.Add($"credential_{Guid.NewGuid():N}");

        return availableUsers;
    }

    private static List<string> OrderUsingMRU(IEnumerable<string> authorizedUsers)
    {
        // Users found in the MRU list sort by their position in it. The rest go after, keeping
        // their order because OrderBy is stable. For example, with MRU [b, a] and users [a, b, c,
        // new], the order is b, a, c, new. The fresh key therefore stays last.
        return authorizedUsers.OrderBy(
            user =>
            {
                var index = s_mruList.IndexOf(user);
                return index >= 0 ? index : int.MaxValue;
            }).ToList();
    }

    /// <summary>
    /// Moves the user to the front and removes any earlier entry, so each key appears at most once.
    /// </summary>
    private static void UpdateMRU(string authorizedUser)
    {
        s_mruList.Remove(authorizedUser);
        s_mruList.Insert(0, authorizedUser);
    }

    private static void ThrowSignInFailedException()
    {
        throw new SignInFailedException();
    }
}
