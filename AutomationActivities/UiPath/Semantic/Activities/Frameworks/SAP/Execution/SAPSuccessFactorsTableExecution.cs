/*
 * Specializes the Fiori table execution for SAP SuccessFactors pages. It reads the SuccessFactors
 * section of the SAP config and searches for the create button under the form root node instead of
 * the table node. The Fiori busy/ready wait and more-button loading become no-ops that report
 * success. Before a cell is used, RefreshTableCellIfNeeded re-extracts the row's DOM schema and
 * swaps in a fresh node when the cell is not visible in the app content. Cells are matched by raw
 * key or by the key with a numbered suffix, and ShouldWaitBeforeNewRow polls until the form root
 * node stops being valid.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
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
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Frameworks.SAP.Execution;

internal class SAPSuccessFactorsTableExecution : SAPFioriTableExecution
{
    private readonly UiPath.Semantic.Activities.Execution.Services.Contracts.IExecutionInteractionService _executionInteractionService;

    public SAPSuccessFactorsTableExecution(IDriverService driverService,
                                           IDOMExtractorService domExtractorService,
                                           IActivityActionService actionService,
                                           ISemaJsRunnerService jsRunnerService,
                                           ITaggedLoggerFactory loggerFactory,
                                           IDriverBrowserService driverBrowserService,
                                           IServerConfigurationService configurationService,
                                          UiPath.Semantic.Activities.Execution.Services.Contracts.IExecutionInteractionService executionInteractionService)
        : base(driverService, domExtractorService, actionService, jsRunnerService, loggerFactory, driverBrowserService, configurationService)
    {
        _executionInteractionService = executionInteractionService;
    }

    protected override async Task InitConfig(CancellationToken token)
    {
        if (_fioriTableConfig == null)
        {
            var config = await ConfigurationService.GetAsync<SapConfiguration>(ServerConfigurationKey.SAPConfig, token);
            // The config is stored in the shared field, so base methods use the SuccessFactors
            // selectors; a missing section gets a default instance.
            _fioriTableConfig = config.SuccessFactorsTableConfig ?? new SAPSuccessFactorsTableConfig();
        }

    }

    protected override async Task RefreshTableCellIfNeeded(UiPath.Semantic.Activities.Execution.Engine.Contracts.IExecutionContext context, UiPath.Semantic.Activities.Execution.Engine.Contracts.IExecutionContext tableRowContext, CancellationToken token)
    {
        if (!await WaitAndCheckIfInvalidState(context, tableRowContext)) return;
        var indicateElement = new IndicateElementData { Node = tableRowContext.TargetNode, BrowserType = context.BrowserType };
        // Extraction is limited to the row's node, with table, computer-vision, anchor and
        // top-layer detection turned off.
        var extractionRequest = new ExtractDOMRequest
        {
            IndicateData = indicateElement,
            ExtractFrameworkTables = false,
            EnableCVElementDetection = false,
            EnableDOMRelationsAnchors = false,
            EnableTopLayerDetection = false,
            DebuggerScope = context.DebuggerScope
        };

        var updatedSchema = await DOMExtractorService.GetSchemaAsync(extractionRequest, token);
        if (updatedSchema.IsEmpty) return;

        // Searches from the end, taking the last element whose key begins with the target
        // element's key.
        var updatedElement = updatedSchema.GetElements().Reverse().FirstOrDefault(e => e.Key.StartsWith(context.Matching.TargetElement.Key));

        if (updatedElement is null || !updatedElement.TryGetRawUiNodeElement(out var newNodeElem)) return;

        // The context and the matched element's raw element both get the new node, so later steps
        // that read either one see the refreshed node.
        context.TargetNode = newNodeElem.Node;
        if (context.Matching.TargetElement.RawElement is RawUiNodeElement rawElement)
        {
            rawElement.Node = newNodeElem.Node;
        }
    }

    private async Task<bool> WaitAndCheckIfInvalidState(UiPath.Semantic.Activities.Execution.Engine.Contracts.IExecutionContext context, UiPath.Semantic.Activities.Execution.Engine.Contracts.IExecutionContext tableRowContext)
    {
        // Only browser targets that are table cells inside a table and have a row context qualify;
        // anything else skips the refresh.
        if (tableRowContext == null || !context.IsBrowser) return false;

        if (!context.Matching.TargetElement.IsPartOfTable() ||
            context.Matching.TargetElement.GetRawUiNodeElement() is not DOMRawUiNodeElement targetRawElement ||
            targetRawElement.DOMElement?.ElementType != UIElementType.TableCell)
            return false;

        return await Retry<bool>.DoAsync(async () => !await _executionInteractionService.IsElementVisibleInAppContentAsync(targetRawElement.Node),
            1_000, 5, 150);
    }

    protected override (ISchemaElement Element, int Row) GetCellElementFromRow(ISchemaElement[] rowElements, string rawKey)
    {
        // Example: rawKey 'Amount' matches 'Amount (2)' but not 'Amount (0)', 'Amount (02)' or
        // 'Amount2'.
        var regexCellWithSuffx = new Regex($@"^{Regex.Escape(rawKey ?? string.Empty)}\s\([1-9]\d*\)$");

        // Searching from the end means that for ['Amount (1)', 'Amount'] with rawKey 'Amount', the
        // element at index 1 is chosen and its clone is keyed 'Amount'.
        var element = rowElements.AsEnumerable().Reverse().FirstOrDefault(e => e.RawKey == rawKey || regexCellWithSuffx.Match(e.RawKey).Success);

        if (element == null) return (null, -1);

        return (element.CloneByKey(rawKey), rowElements.IndexOf(e => element == e) % rowElements.Length);
    }

    protected override IUiNodeX GetTableNode()
    {
        return ExecutingTable.FormRootNode;
    }

    protected override Task ShouldWaitBeforeNewRow(CancellationToken token)
    {
        return Retry<bool>.DoAsync(async () =>
        {
            await Task.Delay(50, token);
            // Each attempt sleeps 50 ms, and true ends the polling either on cancellation or once
            // the form root node is no longer valid.
            if (token.IsCancellationRequested) return true;

            var tableNode = GetTableNode();

            return !DriverService.IsValid(tableNode);
        }, 1000, 20, DelayOptions.Disabled);
    }
    /// <summary>
    /// There is no Fiori busy polling here, so BeginExecution and AddNewRow continue right after
    /// their actions.
    /// </summary>
    protected override Task<bool> WaitForReady(DOMRawUiNodeElement executingTable, CancellationToken token) =>  Task.FromResult(true);  
    
    /// <summary>
    /// Returning true keeps AddNewRow from treating the skipped more-button step as a failure.
    /// </summary>
    protected override Task<bool> ClickOnMoreIfNeeded(CancellationToken token) => Task.FromResult(true);
}
