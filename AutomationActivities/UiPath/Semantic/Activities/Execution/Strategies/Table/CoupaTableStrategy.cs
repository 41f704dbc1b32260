/*
 * Fills Coupa tables one row at a time. At the start of each row it clicks the table's add button
 * and polls until a new row shows up. For each cell it re-extracts the DOM schema under the newest
 * row and matches the target column by name. At the end of the row it clicks a confirm or save
 * button. Selectors come from server configuration on every call, and a missing config or a target
 * that is not a Coupa node makes that step fail. _canRunDomExtractorSecondTime is shared across
 * calls: BeginRowExecutionAsync re-arms it, and the first cell miss in a row spends it.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Execution.Strategies.Table
{
    internal class CoupaTableStrategy : ITableStrategy
    {
        /// <summary>
        /// Limits passed to Retry.DoAsync by WhileIsTrue: an overall timeout, an attempt count and
        /// the pause between attempts (60 attempts × 100 ms matches the 6 s timeout).
        /// </summary>
        private const int RetryTimeoutMilliseconds = 6_000;
        private const int RetryCount = 60;
        private const int DelayBetweenRetriesMilliseconds = 100;
        /// <summary>
        /// Fixed pauses applied after a begin-row has finished waiting and after a successful
        /// end-row click.
        /// </summary>
        private const int DefaultTimeoutAfterBeginRowMilliseconds = 500;
        private const int DefaultTimeoutAfterEndRowMilliseconds = 1500;
        private readonly IDOMExtractorService _domExtractorService;
        private readonly IDriverAsyncService _driverAsyncService;
        private readonly IExecutionActionService _executionActionService;
        private readonly IExecutionInteractionService _executionInteractionService;
        private readonly IServerConfigurationService _serverConfigurationService;
        /// <summary>
        /// Tells GetTableCellElementAsync whether a delayed second DOM extraction is still allowed
        /// in the current row. It is set to true at each row start and cleared once a second
        /// attempt runs.
        /// </summary>
        private bool _canRunDomExtractorSecondTime = true;

        public CoupaTableStrategy(IDOMExtractorService domExtractorService, IDriverAsyncService driverAsyncService, IExecutionActionService executionActionService, IExecutionInteractionService executionInteractionService, IServerConfigurationService serverConfigurationService)
        {
            _domExtractorService = domExtractorService;
            _driverAsyncService = driverAsyncService;
            _executionActionService = executionActionService;
            _executionInteractionService = executionInteractionService;
            _serverConfigurationService = serverConfigurationService;
        }

        public Task BeginTableExecutionAsync(IExecutionContext context, CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public async Task<bool> BeginRowExecutionAsync(IExecutionContext context, CancellationToken token)
        {
            // Re-arms the single second-extraction attempt for the cells of this new row.
            _canRunDomExtractorSecondTime = true;
            var config = await _serverConfigurationService.GetAsync<CoupaConfig>(ServerConfigurationKey.CoupaConfig, token);
            if (config == null)
                return false;

            if (!TryGetTargetNodeAndInfo(context, out var rawUiNode, out var info))
                return false;

            // A table type not handled below keeps the empty selector, so TryClickTargetAsync
            // returns false and the row is rejected.
            var selector = string.Empty;
            IUiNodeX markerElement = null;

            // The marker records the existing row before the click so the wait below can tell when
            // a different one appears. Cart lines are compared by their first match and invoice
            // lines by their last.
            switch (info.TableType)
            {
                case CoupaTableType.InvoicePayments:
                    selector = config.AddPaymentButtonSelector;
                    break;
                case CoupaTableType.CollectionOfFormElements:
                    selector = config.AddCartLineButtonSelector;
                    markerElement = await GetFirstElementAsync(rawUiNode.Node, config.OneCartLineSelector, token);
                    break;
                case CoupaTableType.InvoiceLines:
                    selector = config.AddInvoieLineButtonSelector;
                    markerElement = await GetLastElementAsync(rawUiNode.Node, config.OneInvoiceLineSelector, token);
                    break;
            }

            if (!await TryClickTargetAsync(context, selector, token))
                return false;

            // Waits after the click. For payments it waits until the add-payment element exists.
            // For the other types it waits until the first or last row no longer equals the
            // marker.
            switch (info.TableType)
            {
                case CoupaTableType.InvoicePayments:
                    await WhileIsTrue(async () => await GetFirstElementAsync(rawUiNode.Node, config.AddPaymentSelector, token) == null, token);
                    break;
                case CoupaTableType.CollectionOfFormElements:
                    await WhileIsTrue(async () => await _driverAsyncService.AreEqualAsync(markerElement, await GetFirstElementAsync(rawUiNode.Node, config.OneCartLineSelector, token)), token);
                    break;
                case CoupaTableType.InvoiceLines:
                    await WhileIsTrue(async () => await _driverAsyncService.AreEqualAsync(markerElement, await GetLastElementAsync(rawUiNode.Node, config.OneInvoiceLineSelector, token)), token);
                    break;
            }

            await Task.Delay(DefaultTimeoutAfterBeginRowMilliseconds, token);
            return true;
        }

        public async Task<SchemaMatchingElement> GetTableCellElementAsync(IExecutionContext context, IExecutionContext tableRowContext, int rowNumber, CancellationToken token)
        {
            var config = await _serverConfigurationService.GetAsync<CoupaConfig>(ServerConfigurationKey.CoupaConfig, token);
            if (config == null)
                return null;

            if (!TryGetTargetNodeAndInfo(context, out var rawUiNode, out var info))
                return null;

            // Only cell targets can be rebound to the new row; any other schema element yields
            // null.
            var targetElement = context.Matching.TargetElement;
            if (targetElement is not SchemaElementCell targetCell)
                return null;

            var columnName = targetCell.Key;
            if (string.IsNullOrWhiteSpace(columnName))
                return null;

            token.ThrowIfCancellationRequested();

            // Payments search the whole table node. Cart and invoice lines narrow the search to
            // the newest row (first cart line, last invoice line), so the cell found belongs to
            // the row just added.
            IUiNodeX parent = rawUiNode.Node;
            switch (info.TableType)
            {
                case CoupaTableType.CollectionOfFormElements:
                    parent = await GetFirstElementAsync(rawUiNode.Node, config.OneCartLineSelector, token);
                    if (parent == null)
                        return null;
                    break;
                case CoupaTableType.InvoiceLines:
                    parent = await GetLastElementAsync(rawUiNode.Node, config.OneInvoiceLineSelector, token);
                    if (parent == null)
                        return null;
                    break;
            }

            ISchemaElement newElement = null;
            // Loop bound is 2 while the flag is set, otherwise 1. Example: the first cell misses
            // at i=0, waits 1 s, and i=1 clears the flag. The bound then drops to 1, so the loop
            // ends after that attempt. Later cells in the row get a single attempt.
            for (var i = 0; i < (_canRunDomExtractorSecondTime ? 2 : 1) && newElement == null; i++)
            {
                // Clearing the flag on the second attempt spends the retry for the rest of the
                // row.
                if (i == 1 && _canRunDomExtractorSecondTime)
                {
                    _canRunDomExtractorSecondTime = false;
                }

                // Extraction is limited to the parent node, with framework tables, CV detection,
                // relation anchors and top-layer detection turned off.
                var indicateData = new IndicateElementData { Node = parent, BrowserType = context.BrowserType };
                var domExtractRequest = new ExtractDOMRequest
                {
                    IndicateData = indicateData,
                    ExtractFrameworkTables = false,
                    EnableCVElementDetection = false,
                    EnableDOMRelationsAnchors = false,
                    EnableTopLayerDetection = false,
                    DebuggerScope = context.DebuggerScope
                };

                var schema = await _domExtractorService.GetSchemaAsync(domExtractRequest, token);
                token.ThrowIfCancellationRequested();

                var elements = schema.GetElements().ToArray();

                newElement = FindByColumnName(elements, columnName);
                // The delay happens only when another attempt can follow. Once the flag is
                // cleared, a miss exits without waiting.
                if (newElement == null && _canRunDomExtractorSecondTime)
                {
                    await Task.Delay(1000, token);
                }
            }

            if (newElement == null)
                return null;

            // The rebound cell keeps the original score and source element but points at the newly
            // extracted element, attached to the same table.
            return new SchemaMatchingElement {
                Score = context.Matching.Score,
                SourceElement = context.Matching.SourceElement,
                TargetElement = SchemaElementCell.From(newElement, targetCell.GetTable())
            };
        }

        public async Task<bool> EndRowExecutionAsync(IExecutionContext context, CancellationToken token)
        {
            var config = await _serverConfigurationService.GetAsync<CoupaConfig>(ServerConfigurationKey.CoupaConfig, token);
            if (config == null)
                return false;

            if (!TryGetTargetNodeAndInfo(context, out var rawUiNode, out var info))
                return false;

            // Invoice lines map to an empty selector, so the click fails and this method returns
            // false for that type.
            var selector = info.TableType switch
            {
                CoupaTableType.InvoicePayments => config.AddPaymentSelector,
                CoupaTableType.InvoiceLines => string.Empty,
                CoupaTableType.CollectionOfFormElements => config.RequisitionSaveSelector,
                _ => string.Empty
            };
            var result = await TryClickTargetAsync(context, selector, token);

            // For cart lines, waits until the save button can no longer be found, whether or not
            // the click succeeded.
            if (info.TableType == CoupaTableType.CollectionOfFormElements)
            {
                await WhileIsTrue(async () => await GetFirstElementAsync(rawUiNode.Node, config.RequisitionSaveSelector, token) != null, token);
            }

            // The settle pause follows only a successful click.
            if (result)
            {
                await Task.Delay(DefaultTimeoutAfterEndRowMilliseconds, token);
            }

            return result;
        }

        public Task EndTableExecutionAsync(IExecutionContext context, CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public Task UpdateTableCellElementIfNeededAsync(IExecutionContext context, CancellationToken token)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Finds the first descendant of the target app matching the selector, waits for any popup
        /// over it to disappear, then clicks it. A blank selector, a missing element or any
        /// exception yields false.
        /// </summary>
        private async Task<bool> TryClickTargetAsync(IExecutionContext context, string selector, CancellationToken token)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(selector))
                    return false;

                var target = await _driverAsyncService.FindFirstDescendantAsync(context.TargetApp, selector, true);
                if (target == null)
                    return false;

                await _executionInteractionService.WaitPopupDisappearAsync(context, target, token);
                return await _executionActionService.ClickAsync(target, context.InputMethod, token);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A blank selector, or any exception from the descendant query, yields an empty sequence
        /// instead of propagating. Cancellation is included, since the catch takes every exception.
        /// </summary>
        private async Task<System.Collections.Generic.IEnumerable<IUiNodeX>> TryGetDescendentsAsync(IUiNodeX parent, string selector, CancellationToken token)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(selector))
                    return Enumerable.Empty<IUiNodeX>();

                return await _driverAsyncService.GetDescendantsAsync(parent, selector, 1000, token);
            }
            catch
            {
                return Enumerable.Empty<IUiNodeX>();
            }
        }

        /// <summary>
        /// Returns null when nothing matches, which the callers treat as "no row present".
        /// </summary>
        private async Task<IUiNodeX> GetLastElementAsync(IUiNodeX parent, string selector, CancellationToken token)
        {
            var descendants = await TryGetDescendentsAsync(parent, selector, token);
            return descendants.LastOrDefault();
        }

        private async Task<IUiNodeX> GetFirstElementAsync(IUiNodeX parent, string selector, CancellationToken token)
        {
            var lastElters = await TryGetDescendentsAsync(parent, selector, token);
            return lastElters.FirstOrDefault();
        }

        /// <summary>
        /// Tries a case-insensitive exact key match first, then compares both keys with the
        /// decoration stripped. Example: column "Amount *" misses the key "amount:" on the first
        /// pass. It then matches on the second pass, because both sides reduce to "amount".
        /// </summary>
        private static ISchemaElement FindByColumnName(ISchemaElement[] elements, string columnName)
        {
            var element = elements.FirstOrDefault(e => string.Equals(e.Key, columnName, StringComparison.OrdinalIgnoreCase));
            if (element != null)
                return element;

            var undecoratedColumnName = UndecoratedName(columnName);
            return elements.FirstOrDefault(e => string.Equals(UndecoratedName(e.Key), undecoratedColumnName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The predicate describes the condition to keep waiting on. The retried delegate reports
        /// done once the predicate turns false, or as soon as cancellation is requested, so a
        /// cancelled wait ends here without throwing.
        /// </summary>
        private static async Task WhileIsTrue(Func<Task<bool>> predicate, CancellationToken token)
        {
            await Retry<bool>.DoAsync(async () => {
                if (token.IsCancellationRequested)
                {
                    return true;
                }

                return !await predicate();
            }, RetryTimeoutMilliseconds, RetryCount, (DelayOptions)DelayBetweenRetriesMilliseconds, false, true);
        }

        /// <summary>
        /// Succeeds only when the target resolves to a raw UI node of the Coupa framework; info is
        /// then read from that node's FrameworkInfo.
        /// </summary>
        private static bool TryGetTargetNodeAndInfo(IExecutionContext context, out IRawUiNodeElement rawUiNode, out CoupaFrameworkInfo info)
        {
            info = null;
            if (!context.Matching.TargetElement.TryGetRawUiNodeElement(out rawUiNode) ||
                rawUiNode.FrameworkType != DOMFrameworkType.Coupa)
                return false;

            info = (CoupaFrameworkInfo)rawUiNode.FrameworkInfo;
            return true;
        }

        /// <summary>
        /// Strips characters only from the ends, so "Due: Date" stays unchanged while "Due Date:*"
        /// becomes "Due Date".
        /// </summary>
        private static string UndecoratedName(string name) => name.Trim('*', ':', ' ');
    }
}
