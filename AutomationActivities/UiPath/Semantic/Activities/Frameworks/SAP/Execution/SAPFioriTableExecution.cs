/*
 * Drives row operations on SAP Fiori tables for the shared table execution strategy.
 * BeginExecution loads the Fiori table config once and waits until the page reports the table as
 * not busy and ready. It then loads extra rows through a "more" button and caches the create-row
 * button found under the table node; EndExecution drops that button. AddNewRow clicks the cached
 * button and repeats the waiting and more-loading steps. UpdateRawTableElements renames cell
 * elements by their column label, and subclasses change the config source, search root and wait
 * steps through the virtual members.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Frameworks.SAP.Models;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Frameworks.SAP.Execution;


internal class SAPFioriTableExecution : SAPTableExecutionStrategy
{
    /// <summary>
    /// Create-row button found in BeginExecution; it is null when no configured selector matched,
    /// which makes AddNewRow return false.
    /// </summary>
    protected IUiNodeX _createButton;
    /// <summary>
    /// Loaded lazily by InitConfig and kept for the instance's lifetime; ClickOnMoreIfNeeded does
    /// nothing while it is null.
    /// </summary>
    protected SAPFioriSharedTableConfig _fioriTableConfig = null;

    public SAPFioriTableExecution(IDriverService driverService,
                           IDOMExtractorService domExtractorService,
                           IActivityActionService actionService,
                           ISemaJsRunnerService jsRunnerService,
                           ITaggedLoggerFactory loggerFactory,
                           IDriverBrowserService driverBrowserService,
                           IServerConfigurationService configurationService)
        : base(driverService, domExtractorService, actionService, jsRunnerService, loggerFactory, driverBrowserService, configurationService)
    {
    }

    protected virtual async Task InitConfig(CancellationToken token)
    {
        if (_fioriTableConfig == null)
        {
            var config = await ConfigurationService.GetAsync<SapConfiguration>(ServerConfigurationKey.SAPConfig, token);
            // A missing Fiori section in the server config falls back to a default-constructed
            // config rather than staying null.
            _fioriTableConfig = config.FioriTableConfig ?? new SAPFioriTableConfig();
        }
    }

    protected override UiNodeAttribute GetCellRowNodeAttribute() => UiNodeAttribute.Ui5CellRow;

    protected override async Task BeginExecution(CancellationToken token)
    {
        // The config must be loaded first because the more-button and create-button lookups both
        // read their selectors from it.
        await InitConfig(token);
        await WaitForReady(ExecutingTable, token);
        await ClickOnMoreIfNeeded(token);
        // The search root comes from GetTableNode so a subclass can look for the button in a wider
        // container.
        _createButton = GetTargetElement(GetTableNode(), _fioriTableConfig?.CreateRowSelectors);
        Logger.Verbose?.Write($"Begin Execution - Found create button: {_createButton != null}");
    }

    protected override Task EndExecution(CancellationToken token)
    {
        Logger.Verbose?.Write("End Execution");
        // Cleared so that an AddNewRow call outside a Begin/End pair reports no row instead of
        // clicking a stale node.
        _createButton = null;
        return Task.CompletedTask;
    }

    protected override ISchemaElement[] UpdateRawTableElements(IEnumerable<ISchemaElement> elements)
    {
        // Materialized once so the elements renamed in the loop are the same ones returned.
        var updatedElements = elements.ToArray();
        // For each element whose node has a column label attribute, use that label as the element's raw key
        foreach (var element in updatedElements)
        {
            if (element.TryGetRawUiNodeElement(out var nodeElem) &&
                nodeElem.Node != null &&
                TryGetCellAttribute(nodeElem.Node, UiNodeAttribute.Ui5ColumnLabel, out var columnLabel))
            {
                element.RawKey = columnLabel;
            }
        }

        return updatedElements;
    }

    protected override async Task<bool> AddNewRow(CancellationToken token)
    {
        if (_createButton == null) return false;
        Logger.Verbose?.Write($"Click create/add button.");

        await ActionService.ClickAsync(new ClickData { ClickType = NClickType.Simple, NodeX = _createButton, InputMethod = InputMethod.SimulateEvents }, token);
        // Waits for network activity started by the click only when a request monitor scope is
        // active.
        if (RequestsMonitorScope != null) await RequestsMonitorScope.WaitForRequests(token);
        await WaitForReady(ExecutingTable, token);
        token.ThrowIfCancellationRequested();
        // A false from ClickOnMoreIfNeeded, meaning no config or ten clicks without the button
        // going away, is reported as a failed row add.
        if (!await ClickOnMoreIfNeeded(token)) return false;

        return true;
    }

    /// <summary>
    /// Busy is checked before readiness, so a busy table yields false without querying readiness;
    /// the check is run through Retry with the given timing arguments.
    /// </summary>
    protected virtual Task<bool> WaitForReady(DOMRawUiNodeElement executingTable, CancellationToken token)
        => Retry<bool>.DoAsync(async () =>
        {
            {
                var isBusy = await JsRunnerService.IsSapFioriBusy(executingTable.Node);
                Logger.Verbose?.Write($"IsBusy: {isBusy}");

                if (isBusy) return false;

                var isReady = await JsRunnerService.IsSapFioriTableReady(executingTable.Node);
                token.ThrowIfCancellationRequested();
                Logger.Verbose?.Write($"IsTableReady: {isReady}");
                return isReady;
            }
        }, 10_000, 0, 100);

    // Some filtering/searching functions in an SAP iFrame table elements, the table may show only a few rows, SAP recognizes that a scroll is needed and loads automatically
    // the rest of the rows, however, there are times when the rows shown are also more than a few and we have to click on a "SHOW MORE" button to load the rest.
    protected virtual async Task<bool> ClickOnMoreIfNeeded(CancellationToken token)
    {
        if (_fioriTableConfig == null) return false;

        // Caps clicks at ten. If no button is found on the first pass, the counter stays 10 and
        // the method returns true without extra waiting. Three clicks followed by no button leave
        // 7, which waits for requests and readiness and returns true. Ten clicks leave 0 and
        // return false.
        var maxIterationCount = 10;

        do
        {
            var moreElement = GetTargetElement(ExecutingTable.Node, _fioriTableConfig?.OpenMoreSelectors);
            if (moreElement == null) break;

            var visibility = DriverService.GetVisibility(moreElement);
            // Partial visibility counts as not clickable, and one scroll attempt is made before
            // giving up on the button.
            if (visibility is NodeVisibility.Hidden or NodeVisibility.Partial or NodeVisibility.Unknown)
            {
                Logger.Verbose?.Write("Found MORE Button that is invisible.");
                DriverService.TryScrollIntoView(moreElement);
                visibility = DriverService.GetVisibility(moreElement);
                if (visibility is NodeVisibility.Hidden or NodeVisibility.Partial or NodeVisibility.Unknown)
                    break;
            }

            await ActionService.ClickAsync(new ClickData { ClickType = NClickType.Simple, NodeX = moreElement, InputMethod = InputMethod.SimulateMouse }, token);

            await WaitForReady(ExecutingTable, token);

            maxIterationCount -= 1;
        }
        while (maxIterationCount > 0);

        // New loading to wait for exists only when at least one click happened and the loop
        // stopped early.
        if (maxIterationCount > 0 && maxIterationCount < 10 && RequestsMonitorScope != null)
        {
            await RequestsMonitorScope.WaitForRequests(token);
            await WaitForReady(ExecutingTable, token);
        }

        return maxIterationCount > 0;
    }

    protected virtual IUiNodeX GetTableNode()
    {
        return ExecutingTable.Node;
    }

    /// <summary>
    /// Selectors are tried in order and the first one that finds a descendant wins; a null table
    /// node, a null selector list or no match all give null.
    /// </summary>
    private IUiNodeX GetTargetElement(IUiNodeX tableNode, string[] possibleSelectors)
    {
        if (tableNode == null || possibleSelectors == null) return null;

        foreach (var selector in possibleSelectors)
        {
            var node = DriverService.FindFirstDescendant(tableNode, selector);
            if (node != null)
            {
                Logger.Verbose?.Write($"Found node with selector: '{selector}'");
                return node;
            }
        }

        Logger.Verbose?.Write($"Node not found.");

        return null;
    }
}
