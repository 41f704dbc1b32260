/*
 * Drives table filling for SAP WebGUI pages on top of the shared SAP table strategy.
 * BeginExecution loads the WebGUI table configuration once and clears the cached add-row
 * capability at each run. SupportsNewRows then derives that capability from the table id, its
 * prefix and the add-row button. AddNewRow selects a row, clicks the add button, waits for the old
 * table node to go stale and swaps ExecutingTable.Node for the re-found table. Cells are committed
 * by clicking them and typing Tab.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Frameworks.SAP.Models;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using IUiNodeX = UiPath.UIAutomationNext.Contracts.IUiNodeX;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Utils;
using static UiPath.UIAutomationNext.Contracts.UiNodeAttribute;

namespace UiPath.Semantic.Activities.Frameworks.SAP.Execution
{
    internal class SAPWebGuiTableExecution : SAPTableExecutionStrategy
    {
        private readonly IExecutionActionService _executionActionService;
        /// <summary>
        /// Null means not yet computed for the current run; BeginExecution clears it so each
        /// execution re-checks against its own table.
        /// </summary>
        private bool? _canAddRow;
        private SAPWebGuiTableConfig _tableConfig;

        public SAPWebGuiTableExecution(
            IDriverService driverService,
            IDOMExtractorService domExtractorService,
            IActivityActionService actionService,
            ISemaJsRunnerService jsRunnerService,
            ITaggedLoggerFactory loggerFactory,
            IDriverBrowserService driverBrowserService,
            IServerConfigurationService configurationService,
            IExecutionActionService executionActionService)
            : base(driverService, domExtractorService, actionService, jsRunnerService, loggerFactory, driverBrowserService, configurationService)
        {
            _executionActionService = executionActionService;
        }

        protected override bool SupportsNewRows()
        {
            if (!_canAddRow.HasValue)
            {
                // Short-circuits on the first missing piece: no id, no prefix, or no button found.
                // If the config is not loaded yet, TryGetAddRowButton fails and false is cached
                // until the next BeginExecution.
                _canAddRow = TryGetTableId(ExecutingTable, out var tableId) &&
                             TryGetTablePrefix(tableId, out var tablePrefix) &&
                             TryGetAddRowButton(ExecutingTable, tablePrefix, out var addButton);
            }

            return _canAddRow.Value;
        }

        protected override UiNodeAttribute GetCellRowNodeAttribute() => SAPWebCellRow;

        protected override async Task BeginExecution(CancellationToken token)
        {
            if (_tableConfig is null)
            {
                var config = await ConfigurationService.GetAsync<SapConfiguration>(ServerConfigurationKey.SAPConfig, token);
                // Fetched only while the field is null, so later runs on this instance reuse the
                // first configuration.
                _tableConfig = config.WebGuiTableConfig;
            }

            _canAddRow = default;
        }

        protected override async Task BeforeEndExecution(CancellationToken token)
        {
            // A trailing row is added at the end whenever the page offers it; a failed add is
            // ignored.
            if (SupportsNewRows())
            {
                var _ = await AddNewRow(token);
            }
        }

        protected override async Task<bool> AddNewRow(CancellationToken token)
        {
            Logger.Verbose?.Write("Add new row start.");

            if (ExecutingTable is null || _tableConfig is null)
            {
                Logger.Verbose?.Write($"Unable to add new row. Config or Executing table is null. Table config is null = {_tableConfig is null}, ExecutionTable is null = {ExecutingTable is null}");
                return false;
            }

            if (!TryGetTableId(ExecutingTable, out var tableId))
            {
                Logger.Verbose?.Write("Unable to find table id.");
                return false;
            }

            if (!TryGetTablePrefix(tableId, out var tableIdPrefix))
            {
                Logger.Verbose?.Write("Unable to find table prefix.");
                return false;
            }

            Logger.Verbose?.Write($"Table id and prefix found. TableId = {tableId}, Prefix = {tableIdPrefix}.");

            IUiNodeX selectionCell = null;
            // Selectors are tried in configured order and the first one matching a descendant of
            // the table wins.
            foreach (var selector in _tableConfig.SelectionCellSelectors)
            {
                token.ThrowIfCancellationRequested();
                selectionCell = DriverService.FindFirstDescendant(ExecutingTable.Node, selector);
                if (selectionCell != null)
                    break;
            }

            if (selectionCell is null)
            {
                Logger.Verbose?.Write("Unable to find selection cell.");
                return false;
            }

            // The selection cell is clicked before the add button, so the page knows which row the
            // new one relates to.
            var clickData = ActivityActionHelpers.GetClickData(selectionCell, InputMethod.Default);
            await ActionService.ClickAsync(clickData, token);
            token.ThrowIfCancellationRequested();

            Logger.Verbose?.Write("Selected row.");

            // Captured before the click because the table node itself is replaced by the refresh,
            // while the frame parent is used later to find the new one.
            var parentNode = DriverService.GetFrameParent(ExecutingTable.Node);
            if (parentNode is null)
            {
                Logger.Verbose?.Write("Unable to find the table's frame parent.");
                return false;
            }

            if (!TryGetAddRowButton(ExecutingTable, tableIdPrefix, out IUiNodeX addRowButton))
            {
                Logger.Verbose?.Write("Unable to find the table's add row button.");
                return false;
            }

            Logger.Verbose?.Write("Add new row button found.");

            clickData = ActivityActionHelpers.GetClickData(addRowButton, InputMethod.Default);
            await ActionService.ClickAsync(clickData, token);
            token.ThrowIfCancellationRequested();

            // Succeeds once the old table node stops being valid, meaning the page has rebuilt the
            // table. Cancellation also counts as success so the retry ends and the token check
            // below throws.
            async Task<bool> CheckDriverValid() {
                await Task.Delay(100, token);
                if (token.IsCancellationRequested)
                    return true;
                return !DriverService.IsValid(ExecutingTable.Node);
            }

            await Retry<bool>.DoAsync(CheckDriverValid, 1000, 10, DelayOptions.None, false, true);
            token.ThrowIfCancellationRequested();
            Logger.Verbose?.Write("Table refreshed.");

            // The template is filled with the full table id, not the prefix, to locate the rebuilt
            // table under the saved frame parent.
            var tableRefreshedNode = DriverService.FindFirstDescendant(parentNode, String.Format(_tableConfig.TableSelectorTemplate, tableId));
            if (tableRefreshedNode is null)
            {
                Logger.Verbose?.Write("Unable to refresh the table's node.");
                return false;
            }

            // Later cell lookups use the refreshed node; on any earlier failure the old node is
            // left in place.
            ExecutingTable.Node = tableRefreshedNode;
            Logger.Verbose?.Write("Add new row success.");
            return true;
        }

        protected override async Task UpdateTableCellElementIfNeeded(IExecutionContext context, CancellationToken token)
        {
            var targetValue = context.Matching.TargetElement.Value;
            // Text areas are compared case-insensitively against the source value; every other
            // element type is compared exactly.
            var strComparison = context.Matching.TargetElement.GetRawUiNodeElement()?.ElementType == UIElementType.TextArea
                ? StringComparison.OrdinalIgnoreCase
                : StringComparison.Ordinal;

            // Nothing is done for a blank target value or one already equal to the source, so
            // unchanged cells are not clicked.
            if (string.IsNullOrWhiteSpace(targetValue)
                || targetValue.Equals(context.Matching.SourceElement.Value, strComparison))
            {
                return;
            }

            await _executionActionService.ClickAsync(context.TargetNode, context.InputMethod, token);
            token.ThrowIfCancellationRequested();

            // Tab moves focus out of the cell after the click, committing the value the grid
            // holds.
            await _executionActionService.TypeAsync(context, new[] { SpecialKey.Tab }.GetAsText(), TypeOptions.None, token);
        }

        protected override ISchemaElement[] GetTableElements(Schema schema) => schema.GetElements().ToArray();

        private bool TryGetAddRowButton(DOMRawUiNodeElement table, string tableIdPrefix, out IUiNodeX button)
        {
            button = null;

            // This check lets SupportsNewRows run before the configuration is loaded and simply
            // report no button.
            if (_tableConfig is null || table is null)
            {
                Logger.Verbose?.Write($"Unable to add new row. Config or Executing table is null. Table config is null = {_tableConfig is null}, ExecutionTable is null = {table is null}");
                return false;
            }

            try
            {
                var parentNode = DriverService.GetFrameParent(table.Node);
                if (parentNode is null)
                {
                    Logger.Verbose?.Write("Unable to find the table's frame parent.");
                    return false;
                }

                // Each template takes the table id prefix as its format argument; the first
                // template that finds a node under the frame parent is used.
                foreach (var selector in _tableConfig.CreateRowSelectorTemplates)
                {
                    button = DriverService.FindFirstDescendant(parentNode, String.Format(selector, tableIdPrefix));
                    if (button != null)
                        break;
                }

                Logger.Verbose?.Write($"Add new row button found = {button != null}");
                return button != null;
            }
            catch (Exception e)
            {
                e.Trace(TraceEventType.Error);
                return false;
            }
        }

        private bool TryGetTableId(DOMRawUiNodeElement table, out string tableId)
        {
            tableId = String.Empty;
            if (table is null)
                return false;
            try
            {
                // The SAP web id attribute supplies the table id; a blank value counts as not
                // found.
                tableId = DriverService.GetAttribute<string>(table.Node, UiPath.UIAutomationNext.Contracts.UiNodeAttribute.SAPWebId);
                return !String.IsNullOrWhiteSpace(tableId);
            }
            catch (Exception e)
            {
                e.Trace(TraceEventType.Error);
                return false;
            }
        }

        /// <summary>
        /// Drops the last slash-separated segment of the id, e.g. "a/b/c" gives "a/b". An id
        /// without a slash yields an empty prefix and false.
        /// </summary>
        private static bool TryGetTablePrefix(string tableId, out string prefix)
        {
            prefix = string.Empty;
            if (string.IsNullOrWhiteSpace(tableId))
                return false;
            var tableIdSplit = tableId.Split('/');
            if (tableIdSplit.Length == 0)
                return false;
            prefix = string.Join("/", tableIdSplit.Take(tableIdSplit.Length - 1).ToArray());
            return !string.IsNullOrWhiteSpace(prefix);
        }
    }
}
