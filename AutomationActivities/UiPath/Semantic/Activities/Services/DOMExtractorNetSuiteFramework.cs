/*
 * Post-processes NetSuite pages whose elements and tables were found by server patterns. The
 * update step first fills in a missing date format for pattern-based date elements by querying the
 * page through a JS runner. It then numbers input elements in tab order to set their execution
 * priority. Table extraction turns visible pattern-based tables into DataTables, keeping only rows
 * that carry an id and using the first row as the header.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Attributes;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services;

[FrameworkProperties(
    Features = DOMExtractorFrameworkFeatures.ExtractControls |
               DOMExtractorFrameworkFeatures.ExtractTables |
               DOMExtractorFrameworkFeatures.DisableAIBasedAnchors,
    FrameworkInfoType = typeof(NetSuiteFrameworkInfo),
    PatternKey = ServerConfigurationPatternsKey.NetSuitePatterns
)]
partial class DOMExtractorNetSuiteFramework : IDOMExtractorFramework, IDOMElementValidation
{
    private readonly IDriverService _driverService;
    private readonly ISemaJsRunnerService _semaJsRunnerService;

    public DOMExtractorNetSuiteFramework(IDriverService driverService, ISemaJsRunnerService semaJsRunnerService)
    {
        _driverService = driverService;
        _semaJsRunnerService = semaJsRunnerService;
    }

    public async Task UpdateElementsAsync(DOMCache cache, DOMExtractorOptions options, CancellationToken token)
    {
        // The date format is fixed before priorities are assigned; the two steps touch different
        // properties, so neither depends on the other's result.
        await UpdateDateElementsFormatAsync(cache);
        UpdateElementsExecutionPriority(cache);
    }

    private async Task UpdateDateElementsFormatAsync(DOMCache cache)
    {
        // Only pattern-based date or time elements that still lack a format are chosen; elements
        // with a format already set keep it.
        var dateElements = cache.Elements.Where(e => e.DateTimeType != DateTimeType.None && string.IsNullOrWhiteSpace(e.DateFormat)
                                              && e.ElementTypeSource.IsPatternBased());
        if (!dateElements.Any())
        {
            return;
        }

        // The page is queried once, through the first date element that has a node, and the answer
        // is applied to all chosen elements, which assumes one date format per page.
        var inputElement = dateElements.FirstOrDefault(e => e.Node != null)?.Node;
        if (inputElement == null)
        {
            return;
        }

        var format = await _semaJsRunnerService.GetNetSuiteDateFormat(inputElement);
        // A blank, unparsable or null format leaves every DateFormat empty without raising an
        // error.
        if (string.IsNullOrWhiteSpace(format)
            || !DateTimeHelper.TryGetFormat(format, false, out SemaDateTimeFormatInfo dateFormat)
            || dateFormat == null)
        {
            return;
        }

        foreach (var dateElement in dateElements)
        {
            dateElement.DateFormat = dateFormat.Format;
        }
    }

    public async Task ExtractTablesAsync(DOMCache cache, bool isSource, CancellationToken token)
    {
        // Only visible tables found by patterns are processed; role-detected or framework-typed
        // tables are ignored here.
        var tables = cache.Elements
            .Where(e => !e.IsHidden && e.ElementTypeSource.IsPatternBased() &&
                e.ElementType == UiPath.UIAutomationNext.Enums.UIElementType.Table).ToList();

        foreach (var table in tables)
        {
            await TryUpdateTableElementAsync(cache, table);
        }
    }

    private async Task TryUpdateTableElementAsync(DOMCache cache, WebElementData el)
    {
        // Rows with a blank Id are dropped and the first remaining row becomes the header; a null
        // result leaves the element without ExtractedTable.
        var domTable = HTMLTableExtractor.ExtractTable(cache, el, new HTMLTableExtractorSettings { EnableInnerTableExtraction = false, RowFilter = e => !string.IsNullOrWhiteSpace(e.Id), UseFirstRowAsHeaderRow = true });
        if (domTable == null)
        {
            return;
        }

        var dataTable = await DataTableGenerator.GenerateTableAsync(_driverService, domTable, new GenerateTableSettings { EnablePopulateInnerText = false, ValueProvider = HTMLTableExtractor.DefaultValueProvider });
        el.ExtractedTable = dataTable;
        // Children are ignored only after a table was produced, so a failed extraction leaves them
        // visible.
        cache.GetChildren(el).ForEach(child => child.Ignore());
    }

    private static void UpdateElementsExecutionPriority(DOMCache cache)
    {
        int priority = 0;
        // Sorting is by ascending TabIndex, with ties broken by descending id. For example, two
        // inputs with TabIndex 0 and ids "a" and "b", plus one with TabIndex 1, get priorities
        // b=0, a=1 and 2.
        foreach (var inputElement in cache.GetInputElements().OrderBy(e => e.TabIndex).ThenByDescending(e => e.GetId()))
        {
            inputElement.ExecutionPriority = priority++;
        }
    }

    public Task<IEnumerable<FieldState>> GetFieldStateAsync(IEnumerable<IRawUiNodeElement> elements, CancellationToken cancellationToken)
    {
        // Field state is not supported for NetSuite; the call always throws.
        throw new NotSupportedException();
    }
}
