/*
 * Adds NetSuite-specific steps to table execution: preparing the table in the page, resolving a
 * row's cell element by column name, and saving each row. Each of these three steps first checks
 * that the matched target is a raw UI node of the NetSuite framework. Otherwise it does nothing,
 * returning null or false where a value is expected. The remaining strategy hooks are no-ops.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Execution.Strategies.Table;

internal class NetSuiteTableStrategy : ITableStrategy
{
    /// <summary>
    /// Retry settings for resolving a cell: up to 500 ms, 5 attempts, 100 ms apart.
    /// </summary>
    private const int RetryTimeoutMilliseconds = 500;
    private const int RetryCount = 5;
    private const int DelayBetweenRetriesMilliseconds = 100;

    private readonly ISemaJsRunnerService _semaJsRunnerService;
    private readonly IDOMExtractorService _domExtractorService;


    public NetSuiteTableStrategy(
        ISemaJsRunnerService semaJsRunnerService,
        IDOMExtractorService domExtractorService)
    {
        _semaJsRunnerService = semaJsRunnerService;
        _domExtractorService = domExtractorService;
    }


    public async Task BeginTableExecutionAsync(IExecutionContext context, CancellationToken token)
    {
        var schemaMatchingElement = context.Matching;
        if (!schemaMatchingElement.TargetElement.TryGetRawUiNodeElement(out var asRawUiNodeElement)
            || asRawUiNodeElement.FrameworkType != DOMFrameworkType.NetSuite)
            return;

        await _semaJsRunnerService.InitializeNetSuiteTable(asRawUiNodeElement.Node);
    }


    /// <summary>
    /// The column name is the target cell's key; the cell is found by initializing it in the page,
    /// extracting a fresh schema of the node and taking the element whose key matches the column,
    /// ignoring case.
    /// </summary>
    public async Task<SchemaMatchingElement> GetTableCellElementAsync(IExecutionContext context, IExecutionContext tableRowContext, int rowNumber, CancellationToken token)
    {
        var schemaMatchingElement = context.Matching;
        if (!schemaMatchingElement.TargetElement.TryGetRawUiNodeElement(out var asRawUiNodeElement)
            || asRawUiNodeElement.FrameworkType != DOMFrameworkType.NetSuite)
            return null;

        if (schemaMatchingElement.TargetElement is not SchemaElementCell)
            return null;

        string columnName = schemaMatchingElement.TargetElement.Key;
        if (string.IsNullOrWhiteSpace(columnName))
            return null;

        ISchemaElement element = null;
        await Retry<bool>.DoAsync(async () =>
        {
            // On cancellation true only stops retrying; the ThrowIfCancellationRequested after the
            // retry turns it into an exception.
            if (token.IsCancellationRequested)
                return true;

            // A failed cell initialization skips extraction and asks for another attempt.
            if (!await _semaJsRunnerService.InitializeNetSuiteTableCell(asRawUiNodeElement.Node, columnName))
                return false;

            if (token.IsCancellationRequested)
                return true;

            var indicateElementData = new IndicateElementData
            {
                Node = asRawUiNodeElement.Node,
                BrowserType = context.BrowserType,
            };

            // Only a plain DOM schema is needed to find the cell by key, so framework tables, CV
            // detection, relation anchors and top-layer detection are all turned off.
            var request = new ExtractDOMRequest
            {
                IndicateData = indicateElementData,
                ExtractFrameworkTables = false,
                EnableCVElementDetection = false,
                EnableDOMRelationsAnchors = false,
                EnableTopLayerDetection = false,
                DebuggerScope = context.DebuggerScope,
            };

            ISchemaElement[] elements = (await _domExtractorService.GetSchemaAsync(
                request,
                token))
                .GetElements()
                .ToArray();

            if (token.IsCancellationRequested)
                return true;

            // e.g. column "Amount" matches an element keyed "amount"; if none matches, false asks
            // for another attempt.
            element = elements.FirstOrDefault(e => string.Equals(e.Key, columnName, System.StringComparison.OrdinalIgnoreCase));

            return element is not null;
        },
        RetryTimeoutMilliseconds,
        RetryCount,
        DelayBetweenRetriesMilliseconds);

        token.ThrowIfCancellationRequested();

        // Null when the attempts ran out or timed out without a match.
        if (element is null)
            return null;

        // Score and source are kept from the original match; only the target is replaced by the
        // freshly found element, wrapped as a cell of the same table.
        return new SchemaMatchingElement
        {
            Score = schemaMatchingElement.Score,
            SourceElement = schemaMatchingElement.SourceElement,
            TargetElement = SchemaElementCell.From(element, schemaMatchingElement.TargetElement.GetTable()),
        };
    }

    /// <summary>
    /// Repeats saving until it succeeds: after a failed save, execution pauses with
    /// SaveLineItemError and waits to resume. If the table then shows no changes, the row counts as
    /// done; otherwise saving is tried again. Only cancellation ends the loop in any other way.
    /// </summary>
    public async Task<bool> EndRowExecutionAsync(IExecutionContext context, CancellationToken token)
    {
        var schemaMatchingElement = context.Matching;
        if (!schemaMatchingElement.TargetElement.TryGetRawUiNodeElement(out var asRawUiNodeElement)
            || asRawUiNodeElement.FrameworkType != DOMFrameworkType.NetSuite)
            return false;

        while (true)
        {
            token.ThrowIfCancellationRequested();

            if (await _semaJsRunnerService.SaveNetSuiteTableRow(asRawUiNodeElement.Node))
                return true;

            token.ThrowIfCancellationRequested();
            context.Callback.Pause(PauseReason.SaveLineItemError);
            await context.Callback.WaitForPauseAsync();

            token.ThrowIfCancellationRequested();
            if (!await _semaJsRunnerService.IsNetSuiteTableChanged(asRawUiNodeElement.Node))
                return true;
        }
    }

    /// <summary>
    /// No per-row setup is done, so every row proceeds.
    /// </summary>
    public Task<bool> BeginRowExecutionAsync(IExecutionContext context, CancellationToken token)
    {
        return Task.FromResult(true);
    }

    public Task EndTableExecutionAsync(IExecutionContext context, CancellationToken token)
    {
        return Task.CompletedTask;
    }

    public Task UpdateTableCellElementIfNeededAsync(IExecutionContext context, CancellationToken token)
    {
        return Task.CompletedTask;
    }
}
