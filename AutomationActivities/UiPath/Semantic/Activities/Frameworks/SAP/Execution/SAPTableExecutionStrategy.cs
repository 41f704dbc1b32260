/*
 * Fills an SAP web table one cell at a time through a fixed call order: begin table, then for each
 * row begin row, get or update cells and end row, then end table. BeginTableExecutionAsync
 * resolves the table's DOM node, opens a request monitor on it and lets the subclass start.
 * InitializeRow either asks the subclass to add a row and re-extracts the DOM until the element
 * count settles, or reuses elements it already extracted. GetTableCellElementAsync finds the
 * target cell by raw key, optionally narrowed to one row through a subclass-supplied row
 * attribute, and points the execution context at it. _tableElements, _rowElements and _cachedRow
 * hold state between these calls, and EndTableExecutionAsync clears the table and disposes the
 * monitor.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Frameworks.SAP.Execution
{
    internal abstract class SAPTableExecutionStrategy : ITableStrategy
    {
        private readonly IDriverBrowserService _driverBrowserService;

        /// <summary>
        /// Passed to Retry as its retry count when waiting for the extracted elements to stabilize
        /// after a new row.
        /// </summary>
        private const int RETRY_COUNT = 5;
        private const int DELAY_BETWEEN_RETRIES_MS = 20;
        /// <summary>
        /// Stabilization timeout in milliseconds; it counts only the schema extraction inside Wait,
        /// not the preceding wait for requests.
        /// </summary>
        private const int EXTRACTION_TIME_LIMIT_MS = 1000;

        /// <summary>
        /// Elements extracted from the table node; they stay null until the first InitializeRow,
        /// and because InitializeRow only re-extracts for new rows, they are reused across rows
        /// otherwise.
        /// </summary>
        private IEnumerable<ISchemaElement> _tableElements;

        /// <summary>
        /// Attribute read from a cell, or from its nearest ancestor that has it, and compared with
        /// the decimal text of a row number in GetRowElements.
        /// </summary>
        protected abstract UiNodeAttribute GetCellRowNodeAttribute();

        /// <summary>
        /// Row number whose elements are cached in _rowElements; -1 means nothing is cached.
        /// </summary>
        private int _cachedRow = -1;
        private ISchemaElement[] _rowElements = System.Array.Empty<ISchemaElement>();

        protected SAPTableExecutionStrategy(
            IDriverService driverService,
            IDOMExtractorService domExtractorService,
            IActivityActionService actionService,
            ISemaJsRunnerService jsRunnerService,
            ITaggedLoggerFactory loggerFactory,
            IDriverBrowserService driverBrowserService,
            IServerConfigurationService configurationService)
        {
            DriverService = driverService;
            ActionService = actionService;
            Logger = loggerFactory.Create<SAPTableExecutionStrategy>();
            ConfigurationService = configurationService;
            JsRunnerService = jsRunnerService;
            DOMExtractorService = domExtractorService;
            _driverBrowserService = driverBrowserService;
        }
        protected ISemaJsRunnerService JsRunnerService { get; }
        protected IServerConfigurationService ConfigurationService { get; }

        protected WebRequestsMonitorScope RequestsMonitorScope { get; private set; }

        protected IActivityActionService ActionService { get; }

        protected IDriverService DriverService { get; }

        protected ITaggedLogger Logger { get; }
        protected IDOMExtractorService DOMExtractorService { get; }
        /// <summary>
        /// Null when the matched target is not a DOM element, which makes every later
        /// BeginRowExecutionAsync return false.
        /// </summary>
        protected DOMRawUiNodeElement ExecutingTable { get; private set; }

        public async Task BeginTableExecutionAsync(IExecutionContext context, CancellationToken token)
        {
            ExecutingTable = GetTableDOMRawElement(context.Matching);
            if(ExecutingTable == null)
            {
                // Returns without creating the request monitor, so later steps must not rely on
                // RequestsMonitorScope in this case.
                return;
            }

            RequestsMonitorScope = new WebRequestsMonitorScope(_driverBrowserService, ExecutingTable.Node);
            // Clears the row cache so elements from a previous table run are never returned for
            // the same row number.
            _rowElements = System.Array.Empty<ISchemaElement>();
            _cachedRow = -1;
            await BeginExecution(token);
            // Waits after the subclass hook so requests triggered by BeginExecution settle before
            // rows are processed.
            await RequestsMonitorScope.WaitForRequests(token);
        }
        public async Task<SchemaMatchingElement> GetTableCellElementAsync(IExecutionContext context, IExecutionContext tableRowContext, int rowNumber, CancellationToken token)
        {
            SchemaMatchingElement element = context.Matching;
            Logger.Verbose?.Write($"Getting cell for target: {element.TargetElement.RawKey} -> Value to write: {element.SourceElement.Value}");
            int rowToPaste = rowNumber;
            // With new-row support the freshly extracted elements already describe the new row, so
            // the search uses row -1, meaning all elements, instead of the caller's row number.
            if (SupportsNewRows())
            {
                Logger.Verbose?.Write("Adding new row is supported. Setting rowToPaste = -1.");
                rowToPaste = -1;
            }
            var elementTuple = GetCellElement(_tableElements, element.TargetElement.RawKey, rowToPaste);
            // Null when there were no usable elements or the row had none; Item1 is null when no
            // element in the row carries the raw key.
            if ((elementTuple?.Item1) == null)
            {
                Logger.Verbose?.Write("Cell not found");
                return null;
            }

            // Context is rewritten in place, so the caller's context afterwards targets the cell
            // and, when available, its DOM node.
            var cell = SchemaElementCell.From(elementTuple.Value.Item1, element.TargetElement.GetTable());
            context.Matching.TargetElement = cell;
            if (cell.TryGetRawUiNodeElement(out IRawUiNodeElement rawElement))
            {
                context.TargetNode = rawElement.Node;
            }
            // Item2 is the cell's position in the row array, so the refresh hook runs for every
            // cell except the first one; e.g. a key matched at index 2 of three row elements gives
            // 2 % 3 = 2.
            if(elementTuple.Value.Item2 != 0)
            {
                await RefreshTableCellIfNeededAsync(context, tableRowContext, token);
                token.ThrowIfCancellationRequested();
            }
            Logger.Verbose?.Write("Cell found");

            return new SchemaMatchingElement()
            {
                TargetElement = context.Matching.TargetElement,
                SourceElement = element.SourceElement,
                Score = element.Score
            };
        }
        public Task UpdateTableCellElementIfNeededAsync(IExecutionContext context, CancellationToken token)
            => UpdateTableCellElementIfNeeded(context, token);
        /// <summary>
        /// Always reports success; no per-row cleanup is done here.
        /// </summary>
        public Task<bool> EndRowExecutionAsync(IExecutionContext context, CancellationToken token)
        {
            return Task.FromResult(true);
        }
        public async Task<bool> BeginRowExecutionAsync(IExecutionContext context, CancellationToken token)
        {
            Logger.Verbose?.Write("Begin row execution.");
            if (ExecutingTable == null)
            {
                Logger.Verbose?.Write("Table invalid.");
                return false;
            }

            Logger.Verbose?.Write("Ensure empty row.");
            return await InitializeRow(context, token);
        }
        public async Task EndTableExecutionAsync(IExecutionContext context, CancellationToken token)
        {
            // Runs first so the subclass still sees ExecutingTable and the request monitor before
            // they are cleared.
            await BeforeEndExecution(token);
            _tableElements = System.Array.Empty<ISchemaElement>();
            ExecutingTable = null;
            RequestsMonitorScope?.Dispose();
            RequestsMonitorScope = null;
            await EndExecution(token);
        }
        private async Task<bool> InitializeRow(IExecutionContext rowContext, CancellationToken token)
        {
            // Without new-row support, the first call extracts the table and later calls return
            // true at once while elements exist.
            bool supportsNewRows = SupportsNewRows();

            if (supportsNewRows)
            {
                Logger.Verbose?.Write("Marking elements in table.");
                await JsRunnerService.MarkElement(ExecutingTable.Node, true);

                // Subclass may delay here before AddNewRow; the base hook finishes at once, and
                // the base AddNewRow returns false, so a subclass that keeps new-row support must
                // override it.
                await ShouldWaitBeforeNewRow(token);
                if (!await AddNewRow(token))
                {
                    Logger.Verbose?.Write("Could not add a new row");
                    return false;
                }

                await JsRunnerService.MarkUpdateTableElements(ExecutingTable.Node);
                token.ThrowIfCancellationRequested();
            }
            else if (!_tableElements.IsNullOrEmpty())
            {
                return true;
            }

            // Extraction is scoped to the table node, with framework tables, CV detection,
            // relation anchors and top-layer detection all disabled.
            var indicateData = new IndicateElementData() { Node = ExecutingTable.Node };
            var domRequest = new ExtractDOMRequest()
            {
                IndicateData = indicateData,
                ExtractFrameworkTables = false,
                EnableCVElementDetection = false,
                EnableDOMRelationsAnchors = false,
                EnableTopLayerDetection = false,
                DebuggerScope = rowContext.DebuggerScope,
            };

            // Returns true once a fresh extraction yields the same count as the previous one; e.g.
            // 40 stored and 48 found in 300 ms stores 48 and returns false, and a following 48
            // returns true. A differing count also returns true when extraction took longer than
            // EXTRACTION_TIME_LIMIT_MS.
            async Task<bool> Wait()
            {
                await RequestsMonitorScope.WaitForRequests(token);

                var sw = Stopwatch.StartNew();
                var schema = await DOMExtractorService.GetSchemaAsync(domRequest, token);
                var tableElements = GetTableElements(schema);

                if (tableElements.Length != _tableElements.Count())
                {
                    Logger.Verbose?.Write("Elements not stabilized.");
                    _tableElements = tableElements;
                    return sw.ElapsedMilliseconds > EXTRACTION_TIME_LIMIT_MS;
                }
                else
                {
                    Logger.Verbose?.Write($"Elements stabilized.");
                    return true;
                }
            }

            var schema = await DOMExtractorService.GetSchemaAsync(domRequest, token);
            _tableElements = GetTableElements(schema);
            _tableElements = UpdateRawTableElements(_tableElements);
            // Without new rows there is nothing to wait for; the row is usable only if the table
            // yielded any elements.
            if (!supportsNewRows)
            {
                return _tableElements.Any();
            }

            // Starts from the initial extraction above, so Wait's first comparison is against it.
            var result = await Retry<bool>.DoAsync(Wait, 0, RETRY_COUNT, DELAY_BETWEEN_RETRIES_MS);
            _tableElements = UpdateRawTableElements(_tableElements);
            Logger.Verbose?.Write($"Elements stabilized -> {_tableElements.Count()}.");
            return result;
        }

        protected virtual bool SupportsNewRows()
        {
            return true;
        }

        protected virtual Task BeginExecution(CancellationToken token)
        {
            return Task.CompletedTask;
        }
        protected virtual Task EndExecution(CancellationToken token)
        {
            return Task.CompletedTask;
        }
        protected virtual Task BeforeEndExecution(CancellationToken token)
        {
            return Task.CompletedTask;
        }
        protected virtual Task ShouldWaitBeforeNewRow(CancellationToken token)
        {
            return Task.CompletedTask;
        }
        protected virtual Task<bool> AddNewRow(CancellationToken token)
        {
            return Task.FromResult(false);
        }
        /// <summary>
        /// Keeps only elements backed by a DOM element that has no framework element properties,
        /// then passes them through UpdateRawTableElements.
        /// </summary>
        protected virtual ISchemaElement[] GetTableElements(Schema schema)
        {
            var elements = schema.GetElements()
                                 .Where(e => (e.RawElement as DOMRawUiNodeElement)?.DOMElement is { } domElement && domElement.FrameworkElementProperties == null).ToArray();
            return this.UpdateRawTableElements(elements);
        }
        /// <summary>
        /// Base version only materializes the sequence into an array, turning null into an empty
        /// array; subclasses may reshape the elements here.
        /// </summary>
        protected virtual ISchemaElement[] UpdateRawTableElements(IEnumerable<ISchemaElement> elements)
        {
            return elements?.ToArray() ?? System.Array.Empty<ISchemaElement>();
        }
        protected virtual Task UpdateTableCellElementIfNeeded(IExecutionContext context, CancellationToken token)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Walks from the node up through its parents until the attribute has a non-whitespace
        /// value, the parent is null, or GetParent returns the same node. Any exception is traced
        /// and yields an empty result, so the method then returns false rather than throwing.
        /// </summary>
        protected bool TryGetCellAttribute(IUiNodeX node, UiNodeAttribute attribute, out string result)
        {
            result = string.Empty;
            try
            {
                var current = node;
                while (current is not null)
                {
                    result = DriverService.GetAttribute<string>(current, attribute);
                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        break;
                    }
                    var parent = DriverService.GetParent(current);
                    if (parent == current)
                    {
                        break;
                    }
                    current = parent;
                }
            }
            catch (System.Exception ex)
            {
                result = string.Empty;
                ex.Trace(TraceEventType.Error);
            }
            return !string.IsNullOrWhiteSpace(result);
        }
        protected virtual Task RefreshTableCellIfNeeded(IExecutionContext context, IExecutionContext tableRowContext, CancellationToken token)
        {
            return Task.CompletedTask;
        }
        private Task RefreshTableCellIfNeededAsync(IExecutionContext context, IExecutionContext tableRowContext, CancellationToken token)
        {
            return RefreshTableCellIfNeeded(context, tableRowContext, token);
        }

        private (ISchemaElement Element, int Row)? GetCellElement(IEnumerable<ISchemaElement> elements, string rawKey, int rowNumber)
        {
            Logger.Verbose?.Write($"GetCellElementsAsync starts.  RawKey: {rawKey}, Row: {rowNumber}");
            // Drops elements without a raw UI node, since row attributes and target nodes are read
            // from that node.
            var currentElements = elements?.Where(e => e.TryGetRawUiNodeElement(out var rawElement) && rawElement.Node is not null).ToArray();
            if (currentElements == null || currentElements.Length == 0)
            {
                Logger.Verbose?.Write($"No element was found. Empty initial array.");
                return null;
            }

            // Stored in _rowElements as well as used here, so the field always holds the last row
            // set searched.
            _rowElements = GetRowElements(currentElements, rowNumber);
            Logger.Verbose?.Write($"Found {_rowElements.Length} elements for row {rowNumber}.");

            if (_rowElements.Length == 0)
            {
                Logger.Verbose?.Write($"No element was found. Empty row elements array.");
                return null;
            }

            return GetCellElementFromRow(_rowElements, rawKey);
        }
        /// <summary>
        /// Returns the first element with the raw key, cloned by that key, and its index in the row
        /// array; (null, -1) means the key is absent.
        /// </summary>
        protected virtual (ISchemaElement Element, int Row) GetCellElementFromRow(ISchemaElement[] rowElements, string rawKey)
        {
            ISchemaElement element = rowElements.FirstOrDefault(e => e.RawKey == rawKey);
            if (element == null)
            {
                return (null, -1);
            }

            return (element.CloneByKey(rawKey), rowElements.IndexOf(e => element == e) % rowElements.Length);
        }
        private ISchemaElement[] GetRowElements(ISchemaElement[] elements, int rowNumber)
        {
            // Negative rows, used when new rows are supported, return the input unchanged and
            // leave the row cache untouched.
            if (rowNumber < 0)
            {
                Logger.Verbose?.Write($"Row number is {rowNumber}. Returning all elements.");
                return elements;
            }

            elements = UpdateRawTableElements(elements);
            // On a cache hit the elements passed in are ignored and the cached row elements are
            // returned, until BeginTableExecutionAsync resets the cache.
            if (_cachedRow != rowNumber)
            {
                Logger.Verbose?.Write($"Cache not found. Searching for elements on {rowNumber}.");
                string row = $"{rowNumber}";

                var rows = new List<ISchemaElement>();
                foreach (var element in elements)
                {
                    // Row 3, for example, matches only elements whose row attribute, on themselves
                    // or their nearest ancestor that has it, reads exactly "3".
                    if (element.TryGetRawUiNodeElement(out IRawUiNodeElement rawElement)
                        && rawElement.Node is not null
                        && TryGetCellAttribute(rawElement.Node, GetCellRowNodeAttribute(), out string currentRow)
                        && row == currentRow)
                    {
                        Logger.Verbose?.Write($"Element found for row {rowNumber}. Identifier: {element.GetIdentifier()}");
                        rows.Add(element);
                    }
                }
                Logger.Verbose?.Write($"{rows.Count} elements found for row {rowNumber}.");

                _rowElements = rows.ToArray();
                _cachedRow = rowNumber;
            }

            return _rowElements;
        }

        /// <summary>
        /// Returns the target only when it is a DOM raw element; any other raw element type, or no
        /// raw element, gives null.
        /// </summary>
        private static DOMRawUiNodeElement GetTableDOMRawElement(SchemaMatchingElement element)
        {
            if(element.TargetElement.TryGetRawUiNodeElement(out var target))
            {
                if(target is DOMRawUiNodeElement dom)
                {
                    return dom;
                }
            }
            return null;
        }
    }
}
