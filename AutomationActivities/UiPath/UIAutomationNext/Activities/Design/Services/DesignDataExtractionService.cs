using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Client.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Client.Models;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.ExtractData;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.ExtractData;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    /// <summary>
    /// Extracts the tables of the request's configurations at design time: each table is found in
    /// the target application by its selector, its page is read with the configuration's metadata
    /// under the column formats of its settings, up to its limit, and the rows are answered with
    /// the configuration's targets and settings.
    /// </summary>
    internal class DesignDataExtractionService : IDesignDataExtractionService
    {
        private readonly IArgumentStringViewService _argumentStringViewService;
        private readonly IDataExtractionService _dataExtractionService;
        private readonly Lazy<IDriverAsyncService> _driverAsyncService;

        /// <summary>
        /// The public constructor resolves the driver service through ServiceResolver; the internal
        /// one lets a caller supply the factory.
        /// </summary>
        public DesignDataExtractionService(IArgumentStringViewService argumentStringViewService, IDataExtractionService dataExtractionService)
            : this(argumentStringViewService, dataExtractionService, () => ServiceResolver.Instance.Get<IDriverAsyncService>())
        {
        }

        internal DesignDataExtractionService(IArgumentStringViewService argumentStringViewService, IDataExtractionService dataExtractionService, Func<IDriverAsyncService> driverAsyncService)
        {
            _argumentStringViewService = argumentStringViewService;
            _dataExtractionService = dataExtractionService;
            // Lazy defers resolving the driver service until the first table search and resolves
            // it at most once.
            _driverAsyncService = new Lazy<IDriverAsyncService>(driverAsyncService);
        }

        public async Task<IExtractDataResponse> ExtractDataAsync(IExtractDataRequest request, IProgressCallback callback, CancellationToken token)
        {
            // Configurations run oldest first by timestamp, so the last one is the latest; a null
            // list becomes empty and fails the check below.
            var configs = request.Configs?.OrderBy(c => c.Timestamp).ToArray() ?? Array.Empty<IExtractDataConfiguration>();
            // Without a table and the metadata of its columns, the user has to pick them.
            if (configs.Length == 0 || configs.Any(c => c.TableTarget == null || string.IsNullOrWhiteSpace(c.EditMetadata)))
            {
                throw new NotSupportedException("Picking the columns of a table needs the selection screen of the extraction wizard (a BaseDataSelectionProvider for ScrapeTableViewModel), which this design package does not hold yet.");
            }

            // One table gathers the rows of every configuration, in configuration order.
            var dataTable = new DataTable();
            foreach (var config in configs)
            {
                // Cancellation is checked between configurations, before each table search.
                token.ThrowIfCancellationRequested();
                var table = await FindTableAsync(request, config, token);
                await callback.NotifyExtractionStarted(table);
                // The stopped notice goes out even when extraction throws, so every started notice
                // is paired with a stopped one.
                try
                {
                    await ExtractTableAsync(table, config, dataTable, token);
                }
                finally
                {
                    await callback.NotifyExtractionStopped();
                }
            }

            // The latest configuration describes the answer; the rows are those of all.
            var latest = configs[configs.Length - 1];
            // The URL falls back to the application's when the table target has none.
            return new ExtractDataResponse
            {
                AppDto = request.TargetApp,
                TargetDto = latest.TableTarget,
                NextLinkDto = latest.NextLinkTarget,
                ExtractionType = new ExtractMetadataParser(latest.EditMetadata).ExtractionType,
                TableSettings = latest.EditSettings,
                Metadata = latest.EditMetadata,
                LimitType = latest.LimitType,
                LimitCount = latest.MaxResults,
                DataTable = dataTable,
                Url = latest.TableTarget.BrowserURL ?? request.TargetApp?.Url,
                Application = request.TargetApp?.Selector,
                BrowserType = request.TargetApp?.BrowserType ?? default,
                IsEdit = latest.IsEdit,
            };
        }

        /// <summary>
        /// The table's selector, under the application's, with the values of the variables it
        /// names; a selector whose variables have no value at design time finds nothing.
        /// </summary>
        private async Task<IUiNodeX> FindTableAsync(IExtractDataRequest request, IExtractDataConfiguration config, CancellationToken token)
        {
            // Without the string view service, no variables are resolved, this stays empty and the
            // raw selector is used.
            var undefinedVariables = Enumerable.Empty<string>();
            var selector = _argumentStringViewService != null
                ? _argumentStringViewService.StringViewToStringViewResolved(config.TableTarget.Selector, new DetachedVariablesProvider(), out undefinedVariables)
                : config.TableTarget.Selector;
            IUiNodeX table = null;
            // A selector with unresolved variables is never searched; table stays null and ends in
            // the exception below.
            if (!undefinedVariables.Any() && !string.IsNullOrWhiteSpace(selector))
            {
                // When the request has no target application, the concatenation yields the table
                // selector alone.
                table = await _driverAsyncService.Value.FindNodeAsync(new FindBySelectorRequest
                {
                    Selector = request.TargetApp?.Selector + selector,
                    Timeout = 0,
                    WaitForReady = config.TableTarget.WaitForReady,
                }, token);
            }

            // A missing node, whatever the cause, surfaces as the request's own invalid-target
            // message.
            return table ?? throw new InvalidOperationException(request.InvalidTargetMessage);
        }

        private async Task ExtractTableAsync(IUiNodeX table, IExtractDataConfiguration config, DataTable dataTable, CancellationToken token)
        {
            var formats = ScrapeTable.Deserialize(config.EditSettings).Formats;
            // LimitType.None is expressed as a maximum of 0, which makes the trim loop below skip.
            var maximum = config.LimitType == LimitType.None ? 0 : config.MaxResults;
            // Rows already present belong to earlier configurations; the limit counts only rows
            // added from here.
            var firstRow = dataTable.Rows.Count;

            var page = new DataTable();
            await _dataExtractionService.ExtractPageDataAsync(table, page, config.EditMetadata, TimeoutToken.FromCancellationToken(token));
            // Changed formats are applied while copying the page in; otherwise the page is merged
            // as is, keeping changes and adding missing columns.
            if (formats.Any(format => format.IsChanged()))
            {
                _dataExtractionService.ApplyColumnFormats(formats, page, dataTable);
            }
            else
            {
                dataTable.Merge(page, true, MissingSchemaAction.Add);
            }

            // Example: 10 earlier rows, a page of 25, maximum 20: rows leave from the end until 30
            // remain, 20 of them from this configuration.
            while (maximum > 0 && dataTable.Rows.Count - firstRow > maximum)
            {
                dataTable.Rows.RemoveAt(dataTable.Rows.Count - 1);
            }
        }
    }
}
