/*
 * Recognises Google Sheets pages by URL, reads a selected sheet range into a schema, and writes
 * matched schema data back to the sheet. Each entry point first checks the feature switches and
 * the server-supplied GoogleSheetsConfig. It then asks the factory for a disposable API service
 * bound to the URL and the browser's top-level node. Reading goes through GoogleSheetsReader, and
 * its DataTable becomes the schema's only table. The URL, node and table are kept as detection
 * data on the schema, so WriteSchemaAsync can later open a new service and pass them to
 * GoogleSheetsWriter.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.GoogleSheets.Detectors;
using UiPath.Semantic.Activities.Services.GoogleSheets.Helpers;
using UiPath.Semantic.Activities.Services.GoogleSheets.Models;
using UiPath.Semantic.Activities.Services.GoogleSheets.Operations;
using UiPath.Semantic.Activities.Services.GoogleSheets.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Services.GoogleSheets
{
    internal class GoogleSheetsService : BaseExtractor<GoogleSheetsRequest>, IGoogleSheetsService
    {
        /// <summary>
        /// Timeout passed when bringing the indicated node back to the foreground after the API
        /// service has been created during authentication.
        /// </summary>
        private const int RestoreTabTimeout = 1000;
        private readonly IConfigService _configService;
        private readonly IDriverAsyncService _driverAsyncService;
        private readonly IGoogleSheetsApiServiceFactory _googleSheetsApiServiceFactory;
        private readonly IDataTableService _dataTableService;
        private readonly IServerConfigurationService _serverConfigurationService;
        private readonly IExternalPackagesService _externalPackagesService;

        public GoogleSheetsService(IDriverAsyncService driverAsyncService, IConfigService configService, IExternalPackagesService externalPackagesService, IGoogleSheetsApiServiceFactory googleSheetsApiServiceFactory, IDataTableService dataTableService, IServerConfigurationService serverConfigurationService)
        {
            _driverAsyncService = driverAsyncService;
            _configService = configService;
            _externalPackagesService = externalPackagesService;
            _googleSheetsApiServiceFactory = googleSheetsApiServiceFactory;
            _dataTableService = dataTableService;
            _serverConfigurationService = serverConfigurationService;
        }

        /// <summary>
        /// Both the external package and the configuration setting must be on; the configuration is
        /// read again on every access.
        /// </summary>
        public bool IsEnabled => _externalPackagesService.IsGoogleSheetsAvailable && _configService.Get().Settings.EnableGoogleSheets;

        public async Task<bool> IsGoogleSheets(string url, GoogleSheetsConfig config = null)
        {
            // Callers that already fetched the configuration pass it in to avoid a second server
            // call; otherwise it is fetched here without cancellation.
            if (config == null)
            {
                config = await _serverConfigurationService.GetAsync<GoogleSheetsConfig>(Enums.ServerConfigurationKey.GoogleSheets, CancellationToken.None);
            }

            if (config == null)
            {
                return false;
            }

            // Short-circuit order matters: a blank URL never reaches IsGoogleDomain. A URL on a
            // listed domain without a spreadsheet id is still rejected.
            return !string.IsNullOrWhiteSpace(url) && IsGoogleDomain(config, url) && !string.IsNullOrWhiteSpace(GoogleUrlHelper.GetSpreadsheetId(url));
        }

        public async Task<string> GetSelectedRangeAsync(IUiNodeX appNode, string url, CancellationToken token)
        {
            if (!IsEnabled)
            {
                return null;
            }

            var googleConfiguration = await _serverConfigurationService.GetAsync<GoogleSheetsConfig>(Enums.ServerConfigurationKey.GoogleSheets, token);
            if (!await IsGoogleSheets(url, googleConfiguration))
            {
                return null;
            }

            // Only the first configured selector is used; a null or empty list yields null, which
            // selects the built-in default selector.
            return await GetSelectedRangeAsync(googleConfiguration.SelectedRangeElementSelectors?.FirstOrDefault(), appNode, token);
        }

        public async Task<bool> AuthenticateAsync(IIndicatedData indicateData, CancellationToken token)
        {
            try
            {
                // The service is created against the top-level parent, not the indicated node
                // itself.
                var topParent = await _driverAsyncService.GetTopParentAsync(indicateData.Node);
                // Creating the service is the sign-in step; it is disposed at once because only
                // success matters here.
                using var service = await _googleSheetsApiServiceFactory.Create(indicateData.Url, topParent, token);
                await _driverAsyncService.ToForegroundSafeAsync(indicateData.Node, RestoreTabTimeout, token);
                return service != null;
            }
            catch (SignInFailedException)
            {
                return false;
            }
        }

        public async Task WriteSchemaAsync(SchemaMatching schema, CancellationToken token)
        {
            // Only schemas produced by this service carry GoogleSheetsDetectionData; anything else
            // is silently ignored.
            if (schema.TargetSchema?.DetectionData is not GoogleSheetsDetectionData detectionData)
            {
                return;
            }
            using var service = await _googleSheetsApiServiceFactory.Create(detectionData.Url, detectionData.Node, token);
            if (service == null)
            {
                return;
            }
            var writer = new GoogleSheetsWriter(service, _dataTableService);
            await writer.WriteDataAsync(schema, detectionData, token);
        }

        protected override async Task<Schema> GetSchemaInternalAsync(GoogleSheetsRequest request, CancellationToken token)
        {
            if (!IsEnabled)
            {
                return null;
            }

            var googleConfiguration = await _serverConfigurationService.GetAsync<GoogleSheetsConfig>(Enums.ServerConfigurationKey.GoogleSheets, token);
            if (!await IsGoogleSheets(request.Url, googleConfiguration))
            {
                return null;
            }

            var topNode = await _driverAsyncService.GetTopParentAsync(request.Node);
            using var service = await _googleSheetsApiServiceFactory.Create(request.Url, topNode, token);
            if (service == null)
            {
                return null;
            }

            // The range text typed or read from the page is turned into a CellRange by the API
            // service.
            var fromRange = service.ResolveRange(request.SelectedRange);
            var rangeInfo = await GetRangeDataAsync(service, fromRange, request.Operation, token);
            var detectionData = new GoogleSheetsDetectionData()
            {
                DataTable = rangeInfo?.DataTable,
                ExtractedTableInfo = rangeInfo,
                Url = request.Url,
                Node = topNode
            };
            // When the reader returns no info, DataTable is null and detection data is still
            // attached.
            var tableRepresentation = detectionData.DataTable.ToSchemaElementTable(null);
            // No table representation gives a schema with null tables rather than an empty array.
            var tables = tableRepresentation == null ? null : new[] { tableRepresentation };
            return new Schema(Enums.DetectionType.GoogleSheet, null, tables, null)
            {
                DetectionData = detectionData
            };
        }

        private async Task<ExtractedTableInfo> GetRangeDataAsync(IGoogleSheetsApiService sheetsService, CellRange fromRange, Enums.Operation operation, CancellationToken token)
        {
            // The debug setting is read on every call, so changes apply to the next extraction.
            var enableDebugMode = _configService.Get().Settings.EnableDebugMode;
            var reader = new GoogleSheetsReader(new GoogleSheetsDetectorFactory(sheetsService), sheetsService, enableDebugMode);
            return await reader.GetRangeDataAsync(fromRange, operation, token);
        }

        private async Task<string> GetSelectedRangeAsync(string selectorForRangeElement, IUiNodeX node, CancellationToken token)
        {
            // FindAll is set so that several matching elements can be detected and rejected below.
            var selectorData = new PartialSelectorData()
            {
                FindAll = true,
                Selector = !string.IsNullOrWhiteSpace(selectorForRangeElement) ? 
                    selectorForRangeElement : 
                    "<webctrl id='t-name-box' />"
            };
            // A zero timeout with no wait-for-ready means only elements already present are found.
            var result = await _driverAsyncService.MultiFindAsync(node, new ISelectorData[] { selectorData }, NWaitForReady.None, NElementVisibility.Available, 0, token);
            // Exactly one match is required; no match, several matches or a missing result all
            // give null.
            if (result == null || !result.TryGetValue(selectorData, out var matches) || matches.Matches?.Length != 1)
            {
                return null;
            }

            return await _driverAsyncService.GetAttributeAsync<string>(matches.Matches[0].NodeX, UiNodeAttribute.Text);
        }

        private static bool IsGoogleDomain(GoogleSheetsConfig googleSheetsConfig, string url)
        {
            try
            {
                var uri = new Uri(url);
                var baseDomain = uri.Authority;
                return googleSheetsConfig.Domains.Any(domain => domain.Equals(baseDomain, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception ex)
            {
                // Any failure, including a null Domains list, is traced and treated as a
                // non-Google domain.
                ex.Trace(TraceEventType.Error);
                return false;
            }
        }
    }
}
