/*
 * Drives data entry into a Dynamics Finance grid, one new row per record. BeginTableExecutionAsync
 * stores the grid's id. BeginRowExecutionAsync adds a row by selecting the last row and clicking
 * the toolbar's New button, and pauses for the user when that fails. GetTableCellElementAsync maps
 * a matched column to a cell: it reads the selected row's aria row index and picks that entry from
 * a cached DOM schema extraction. Driver lookups run through WithRefreshAsync, which retries and,
 * on UI automation errors, re-finds the grid by the stored id and swaps it into
 * context.TargetNode, so BeginTableExecutionAsync has to run first.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.Anchor2;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Execution.Strategies.Table;

internal class DynamicsFinanceTableStrategy : ITableStrategy
{
    /// <summary>
    /// Timeout and attempt count handed to every Retry&lt;bool&gt;.DoAsync call in this class,
    /// together with the pause used by the polling loops.
    /// </summary>
    private const int RetryTimeoutMilliseconds = 2000;
    private const int RetryCount = 20;
    private const int DelayBetweenRetriesMilliseconds = 100;

    private readonly IDriverService _driverService;
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly IDOMExtractorService _domExtractorService;
    private readonly IActivityActionService _activityActionService;
    private readonly IServerConfigurationService _serverConfigurationService;
    private readonly ITaggedLogger _logger;

    /// <summary>
    /// Grid id captured at table start; TryRefreshTableNode rebuilds its selector from it and
    /// throws while it is still empty.
    /// </summary>
    private string _tableId;
    /// <summary>
    /// Schema elements extracted from the grid, filled lazily by GetTableCellElementAsync. They are
    /// cleared at each row start and after a node refresh, because a new row or a replaced grid
    /// node makes the earlier extraction stale.
    /// </summary>
    private ISchemaElement[] _tableElements;

    public DynamicsFinanceTableStrategy(
        IDriverService driverService,
        IDriverAsyncService driverAsyncService,
        IDOMExtractorService domExtractorService,
        IActivityActionService activityActionService,
        IServerConfigurationService serverConfigurationService,
        ITaggedLoggerFactory taggedLoggerFactory)
    {
        _driverService = driverService;
        _driverAsyncService = driverAsyncService;
        _domExtractorService = domExtractorService;
        _activityActionService = activityActionService;
        _serverConfigurationService = serverConfigurationService;
        taggedLoggerFactory.TryCreate(nameof(DynamicsFinanceTableStrategy), ref _logger);
    }

    public Task BeginTableExecutionAsync(IExecutionContext context, CancellationToken token)
    {
        // Read once per table, before any refresh can be needed, so later calls can locate the
        // grid again after it is re-rendered.
        _tableId = _driverService.GetAttribute<string>(context.TargetNode, UiNodeAttribute.Id);
        return Task.CompletedTask;
    }

    public async Task<SchemaMatchingElement> GetTableCellElementAsync(
        IExecutionContext context,
        IExecutionContext tableRowContext,
        int rowNumber,
        CancellationToken token)
    {
        // Each guard up to the column-name check returns null without logging when the config is
        // missing, the target is not a Dynamics Finance table element, or it has no column key.
        var config = await _serverConfigurationService.GetAsync<DynamicsConfig>(ServerConfigurationKey.DynamicsConfig, token);
        if (config is null)
        {
            return null;
        }

        var matchingElement = context.Matching;
        if (!matchingElement.TargetElement.TryGetRawUiNodeElement(out var rawUiNodeElement) ||
            rawUiNodeElement.FrameworkType != DOMFrameworkType.DynamicsFinance)
        {
            return null;
        }

        if (!matchingElement.TargetElement.IsPartOfTable())
        {
            return null;
        }

        // The element's Key is the column name; extracted cells are later matched to it by RawKey,
        // ignoring case.
        var columnName = matchingElement.TargetElement.Key;
        if (string.IsNullOrWhiteSpace(columnName))
        {
            return null;
        }

        token.ThrowIfCancellationRequested();
        var rowNode = await GetSelectedRowSafeAsync(context, config, token);
        if (rowNode is null)
        {
            _logger.Error?.Write("Unable to find selected row.");
            return null;
        }

        token.ThrowIfCancellationRequested();
        // Gives a zero-based position among data rows; an unreadable index falls back to 0, the
        // first data row.
        var rowIndex = GetRowIndex(rowNode);

        // Extraction happens only once per row, because the cache is cleared in
        // BeginRowExecutionAsync; later cells of the same row reuse it.
        if (_tableElements.IsNullOrEmpty())
        {
            _tableElements = await GetTableElementsSafeAsync(context, token);
            token.ThrowIfCancellationRequested();
        }

        if (_tableElements.IsNullOrEmpty())
        {
            return null;
        }

        // Cells of one column are assumed to come in row order. For example, aria-rowindex 4 gives
        // rowIndex 2, which selects the third cell carrying that key.
        var columnCells = _tableElements.Where(e => string.Equals(e.RawKey, columnName, StringComparison.OrdinalIgnoreCase)).ToArray();
        // An index past the extracted cells, such as a selected row beyond what was extracted,
        // yields null instead of throwing.
        if (columnCells.Length <= rowIndex || rowIndex < 0)
        {
            return null;
        }

        var cellElement = columnCells[rowIndex];
        // Keeps the original score and source but swaps the target for the concrete cell, tied to
        // the same table as the matched element.
        return new SchemaMatchingElement
        {
            Score = matchingElement.Score,
            SourceElement = matchingElement.SourceElement,
            TargetElement = SchemaElementCell.From(cellElement, matchingElement.TargetElement.GetTable())
        };
    }

    public async Task<bool> BeginRowExecutionAsync(IExecutionContext context, CancellationToken token)
    {
        var config = await _serverConfigurationService.GetAsync<DynamicsConfig>(ServerConfigurationKey.DynamicsConfig, token);
        if (config is null)
        {
            return false;
        }

        // Cleared before the row is added, so the next cell lookup extracts a DOM that already
        // contains the new row.
        ResetTableElements();
        if (!await EnsureNewRowSafeAsync(context, config, token))
        {
            _logger.Error?.Write("Unable to create a new row");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Row end and table end need no work here; both complete at once.
    /// </summary>
    public Task<bool> EndRowExecutionAsync(IExecutionContext context, CancellationToken token)
    {
        return Task.FromResult(true);
    }

    public Task EndTableExecutionAsync(IExecutionContext context, CancellationToken token)
    {
        return Task.FromResult(true);
    }

    /// <summary>
    /// No update is needed, because each cell is resolved from a fresh selection in
    /// GetTableCellElementAsync.
    /// </summary>
    public Task UpdateTableCellElementIfNeededAsync(IExecutionContext context, CancellationToken token)
    {
        return Task.CompletedTask;
    }

    private void ResetTableElements()
    {
        _tableElements = null;
    }

    /// <summary>
    /// Repeats until a create attempt succeeds, the row count grows across a user pause, a count
    /// can't be read, or the token cancels. Only an unreadable count returns false.
    /// </summary>
    private async Task<bool> EnsureNewRowSafeAsync(IExecutionContext context, DynamicsConfig config, CancellationToken token)
    {
        while (await CreateNewRowSafeAsync(context, config, token) is false)
        {
            token.ThrowIfCancellationRequested();
            var rowCount = await GetRowCountSafeAsync(context, token);
            if (rowCount == -1)
            {
                _logger.Error?.Write("Unable to get row count.");
                return false;
            }

            // Hands control to the user with the CreateLineItemError reason and waits for the
            // resume. A count that rose meanwhile means the user added the row by hand.
            context.Callback.Pause(PauseReason.CreateLineItemError);
            await context.Callback.WaitForPauseAsync();
            token.ThrowIfCancellationRequested();

            var newRowCount = await GetRowCountSafeAsync(context, token);
            if (newRowCount == -1)
            {
                _logger.Error?.Write("Unable to get new row count.");
                return false;
            }

            if (newRowCount > rowCount)
            {
                break;
            }
        }

        return true;
    }

    private async Task<bool> CreateNewRowSafeAsync(IExecutionContext context, DynamicsConfig config, CancellationToken token)
    {
        // A count of -1, which means unreadable, also skips selecting. An empty grid has no row to
        // select before New is clicked.
        var tableHadAtLeastOneRow = await GetRowCountSafeAsync(context, token) > 0;
        if (tableHadAtLeastOneRow && false == await SelectLastRowSafeAsync(context, config, token))
        {
            _logger.Error?.Write("Unable to select last row");
            return false;
        }

        // Baseline read after selecting, so the poll below compares against the state just before
        // the click.
        var rowCount = await GetRowCountSafeAsync(context, token);
        if (rowCount == -1)
        {
            _logger.Error?.Write("Unable to get current row count.");
            return false;
        }

        token.ThrowIfCancellationRequested();
        var hasClickedNewButton = await ClickCreateNewRowSafeAsync(context, config, token);
        if (hasClickedNewButton == false)
        {
            _logger.Error?.Write("Unable to click create new row.");
            return false;
        }

        token.ThrowIfCancellationRequested();
        _logger.Verbose?.Write("Wait for element to be created.");
        var isCreated = false;
        // The lambda returns true to stop polling. Only an actual change in count sets isCreated,
        // so cancellation, an unreadable count or running out of retries all leave it false.
        // Example: baseline 4, a poll reads 5, and creation succeeds.
        await Retry<bool>.DoAsync(async () =>
        {
            if (token.IsCancellationRequested)
            {
                return true;
            }

            await Task.Delay(DelayBetweenRetriesMilliseconds, token);
            if (token.IsCancellationRequested)
            {
                return true;
            }

            var newRowCount = await GetRowCountSafeAsync(context, token);
            token.ThrowIfCancellationRequested();
            if (newRowCount == -1)
            {
                _logger.Error?.Write("Unable to get new row count.");
                return true;
            }

            if (rowCount != newRowCount)
            {
                isCreated = true;
                return true;
            }

            return false;
        }, RetryTimeoutMilliseconds, RetryCount, DelayOptions.None, false, true);

        return isCreated;
    }

    private Task<bool> ClickCreateNewRowSafeAsync(IExecutionContext context, DynamicsConfig config, CancellationToken token)
    {
        return WithRefreshAsync(context, async () =>
        {
            // The toolbar is chosen by position relative to the grid, not only by selector, since
            // several toolbars can match.
            var toolbarNode = await GetTableToolbarAsync(context, config, token);
            if (toolbarNode is null)
            {
                _logger.Error?.Write("Unable to find toolbar for table");
                return false;
            }

            token.ThrowIfCancellationRequested();
            var newElement = _driverService.FindFirstDescendant(toolbarNode, config.TableNewRowButtonSelector, 10);
            if (newElement is null)
            {
                _logger.Error?.Write("Unable to find 'New' button to create row");
                return false;
            }

            _logger.Verbose?.Write($"Found node with selector: '{config.TableNewRowButtonSelector}'");
            // Clicks the centre of the New button using the context's input method.
            var clickData = ActivityActionHelpers.GetClickData(newElement, context.InputMethod, NPosition.Center);
            await _activityActionService.ClickAsync(clickData, token);
            return true;
        }, defaultValue: false, token);
    }

    private async Task<bool> SelectLastRowSafeAsync(IExecutionContext context, DynamicsConfig config, CancellationToken token)
    {
        // Captured by the lambda so the selection poll below can compare the selected row against
        // the exact node that was clicked.
        IUiNodeX rowNode = null;
        var clicked = await WithRefreshAsync(context, async () =>
        {
            rowNode = await GetLasRowSafeAsync(context, config, token);
            if (rowNode is null)
            {
                _logger.Error?.Write("Unable to find row");
                return false;
            }

            token.ThrowIfCancellationRequested();
            // The horizontal offset is 5 scaled by DPI. The vertical offset becomes half the row
            // height when a size is available: a row 40 high is clicked 20 down from its top edge.
            var clickPosition = _driverService.ScaleByDPI(rowNode, 5, 5);
            var rowSize = _driverService.GetSize(rowNode);
            if (rowSize.HasValue)
            {
                clickPosition.Y = rowSize.Value.Height / 2;
            }

            var clickData = ActivityActionHelpers.GetClickData(rowNode, context.InputMethod, NPosition.TopLeft, clickPosition.X, clickPosition.Y);
            await _activityActionService.ClickAsync(clickData, token);
            token.ThrowIfCancellationRequested();
            return true;
        }, defaultValue: false, token);

        token.ThrowIfCancellationRequested();
        if (clicked is false)
        {
            return false;
        }

        _logger.Verbose?.Write("Wait for selection");
        // Polls until the grid's selected row is the same node as the clicked one; a missing
        // selection keeps polling.
        return await Retry<bool>.DoAsync(async () =>
        {
            if (token.IsCancellationRequested)
            {
                return true;
            }

            await Task.Delay(DelayBetweenRetriesMilliseconds, token);
            if (token.IsCancellationRequested)
            {
                return true;
            }

            var selectedRow = await GetSelectedRowSafeAsync(context, config, token);
            if (selectedRow is null)
            {
                return false;
            }

            return _driverService.AreEqual(selectedRow, rowNode);
        }, RetryTimeoutMilliseconds, RetryCount, DelayOptions.None, false, true);
    }

    private async Task<IUiNodeX> GetTableToolbarAsync(IExecutionContext context, DynamicsConfig config, CancellationToken token)
    {
        if (_driverService.IsValid(context.TargetNode) is false)
        {
            throw new InvalidNodeException();
        }

        // The search starts at the grid's frame parent because the toolbar sits outside the grid
        // node.
        var parent = await _driverAsyncService.GetFrameParentAsync(context.TargetNode);
        var selectorData = new PartialSelectorData
        {
            Selector = config.TableToolbarSelector,
            FindAll = true,
        };

        var matches = await _driverAsyncService.MultiFindAsync(parent, new[] { selectorData }, NWaitForReady.Complete, NElementVisibility.Interactive, 0, token);
        var matchesRecord = matches?.Values?.FirstOrDefault();

        if (matchesRecord is null)
        {
            return null;
        }

        token.ThrowIfCancellationRequested();
        var allMatches = matchesRecord.Matches;
        if (allMatches.IsNullOrEmpty())
        {
            return null;
        }

        // Both rectangles come from the same GetPosition call, so the relation check compares like
        // with like.
        var tableRect = _driverService.GetPosition(context.TargetNode, false, true);
        if (tableRect.IsNullOrEmpty())
        {
            return null;
        }

        foreach (var toolbarNode in allMatches.Select(f => f.NodeX))
        {
            var toolbarRect = _driverService.GetPosition(toolbarNode, false, true);
            if (toolbarRect.IsNullOrEmpty())
            {
                continue;
            }

            // The first match lying above the grid and within TableMaxToolbarDistance wins;
            // matches without a position are skipped.
            var relation = toolbarRect.Value.GetElementRelationData(tableRect.Value);
            if (relation.AlignmentType == RelationAlignmentType.Top && relation.Distance < config.TableMaxToolbarDistance)
            {
                return toolbarNode;
            }
        }

        return null;
    }

    /// <summary>
    /// Finds all row matches under the grid and returns the last one. Fewer than two matches, or
    /// cancellation, yields null.
    /// </summary>
    private Task<IUiNodeX> GetLasRowSafeAsync(IExecutionContext context, DynamicsConfig config, CancellationToken token)
    {
        return WithRefreshAsync(context, async () =>
        {
            if (_driverService.IsValid(context.TargetNode) is false)
            {
                throw new InvalidNodeException();
            }

            var matches = await _driverAsyncService.MultiFindAsync(context.TargetNode, new[]
            {
                new PartialSelectorData
                {
                    Selector = config.TableRowSelector,
                    FindAll = true,
                }
            }, NWaitForReady.Complete, NElementVisibility.Interactive, 0, token);
            if (token.IsCancellationRequested)
            {
                return null;
            }

            var matchesRecord = matches?.Values?.FirstOrDefault();
            if (matchesRecord is null)
            {
                return null;
            }

            var allMatches = matchesRecord.Matches?.ToArray();
            if (allMatches.IsNullOrEmpty() || allMatches.Length < 2)
            {
                return null;
            }

            return allMatches.Last().NodeX;
        }, token: token);
    }

    private Task<IUiNodeX> GetSelectedRowSafeAsync(IExecutionContext context, DynamicsConfig config, CancellationToken token)
    {
        return WithRefreshAsync(context, () =>
        {
            if (_driverService.IsValid(context.TargetNode) is false)
            {
                throw new InvalidNodeException();
            }

            // Takes the first descendant matching the configured selected-row selector; null when
            // nothing is selected.
            var selected = _driverService.FindFirstDescendant(context.TargetNode, config.TableSelectedRowSelector, 10);
            return Task.FromResult(selected);
        }, token: token);
    }

    private Task<ISchemaElement[]> GetTableElementsSafeAsync(IExecutionContext context, CancellationToken token)
    {
        return WithRefreshAsync(context, async () =>
        {
            var indicateData = new IndicateElementData
            {
                Node = context.TargetNode,
                BrowserType = context.BrowserType
            };

            // Framework tables, CV detection, relation anchors and top-layer detection are all
            // off, so only the grid's DOM elements are extracted.
            var request = new ExtractDOMRequest
            {
                IndicateData = indicateData,
                ExtractFrameworkTables = false,
                EnableCVElementDetection = false,
                EnableDOMRelationsAnchors = false,
                EnableTopLayerDetection = false,
                DebuggerScope = context.DebuggerScope
            };

            var schema = await _domExtractorService.GetSchemaAsync(request, token);
            token.ThrowIfCancellationRequested();

            // The schema is flattened into one array; GetTableCellElementAsync filters it by
            // column key.
            return schema.GetElements().ToArray();
        }, token: token);
    }

    private Task<int> GetRowCountSafeAsync(IExecutionContext context, CancellationToken token)
    {
        return WithRefreshAsync(context, () =>
        {
            if (_driverService.IsValid(context.TargetNode) is false)
            {
                throw new InvalidNodeException();
            }

            // aria-rowcount counts one row more than this method reports, so one is subtracted and
            // the result is clamped at 0. For example, "6" gives 5, "1" gives 0, and a blank or
            // non-numeric value gives -1.
            var rowCountRaw = _driverService.GetAttribute<string>(context.TargetNode, UiNodeAttribute.AriaRowCount);
            if (string.IsNullOrWhiteSpace(rowCountRaw) || !int.TryParse(rowCountRaw, out var rowCount))
            {
                return Task.FromResult(-1);
            }

            return Task.FromResult(Math.Max(rowCount - 1, 0));
        }, defaultValue: -1, token);
    }

    private int GetRowIndex(IUiNodeX row)
    {
        // aria-rowindex is reduced by two and clamped at 0. For example, "2" maps to 0, "5" maps
        // to 3, and "1" or an unparsable value also map to 0.
        var rowIndexRaw = _driverService.GetAttribute<string>(row, UiNodeAttribute.AriaRowIndex);
        if (string.IsNullOrWhiteSpace(rowIndexRaw) || !int.TryParse(rowIndexRaw, out var rowIndex))
        {
            return 0;
        }

        return Math.Max(rowIndex - 1 - 1, 0);
    }

    /// <summary>
    /// Runs the action inside a retry loop and returns its result, or defaultValue if the loop
    /// stops without the action completing.
    /// </summary>
    private async Task<T> WithRefreshAsync<T>(
        IExecutionContext context,
        Func<Task<T>> toExecuteAsync,
        T defaultValue = default,
        CancellationToken token = default)
    {
        var result = defaultValue;
        await Retry<bool>.DoAsync(async () =>
        {
            // Returning true ends the retry loop. On cancellation the result stays at
            // defaultValue.
            if (token.IsCancellationRequested)
            {
                return true;
            }

            try
            {
                result = await toExecuteAsync();
                return true;
            }
            catch (OperationCanceledException)
            {
                // A cancellation not caused by this token is rethrown rather than swallowed.
                if (token.IsCancellationRequested)
                {
                    return true;
                }

                throw;
            }
            catch (UiAutomationException e)
            {
                // After a UI automation error the grid is re-found. When that works, false is
                // returned so the action runs again against the new context.TargetNode; other
                // exception types propagate.
                e.Trace(TraceEventType.Error);
                var couldRefreshNode = TryRefreshTableNode(context);
                if (couldRefreshNode is false)
                {
                    _logger.Error?.Write("Unable to refresh table node");
                    return true;
                }
            }

            return false;
        }, RetryTimeoutMilliseconds, RetryCount, (DelayOptions)DelayBetweenRetriesMilliseconds, false, true);
        return result;
    }

    private bool TryRefreshTableNode(IExecutionContext context)
    {
        // Reached only through an automation error. It escapes WithRefreshAsync, since only
        // cancellation and UiAutomationException are caught there.
        if (string.IsNullOrWhiteSpace(_tableId))
        {
            throw new InvalidOperationException("TableId is null or empty");
        }

        // Searches the whole target application for a grid with the stored id.
        var tableNode = _driverService.FindFirstDescendant(context.TargetApp, $"<webctrl aria-role='grid' id='{_tableId}' />", 0);
        if (tableNode is null)
        {
            return false;
        }

        // Clears the cache because those elements were extracted from the earlier node. Replacing
        // context.TargetNode then affects every later lookup that uses the context.
        ResetTableElements();
        context.TargetNode = tableNode;
        return true;
    }
}
