/*
 * Handles table extraction for pages of this framework, while element updates do nothing and
 * field-state queries throw. ExtractTablesAsync picks each table element that contains no nested
 * table and marks it as a Table. It then turns the table's HTML into row data, builds a data table
 * through the driver service, and ignores the table's children so the table is handled as one
 * element.
 */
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

[FrameworkProperties(Features = DOMExtractorFrameworkFeatures.ExtractTables | DOMExtractorFrameworkFeatures.DisableAIBasedAnchors,
    PatternKey = ServerConfigurationPatternsKey.BambooHrPatterns)]
internal class DOMExtractorBambooHrFramework : IDOMExtractorFramework, IDOMElementValidation
{
    private readonly IDriverService _driverService;

    public DOMExtractorBambooHrFramework(IDriverService driverService)
    {
        _driverService = driverService;
    }

    public Task UpdateElementsAsync(DOMCache cache, DOMExtractorOptions options, CancellationToken token)
    {
        return Task.CompletedTask;
    }

    public async Task ExtractTablesAsync(DOMCache cache, bool isSource, CancellationToken token)
    {
        // Candidates are collected into a list before the loop because processing changes element
        // types and ignores elements in the same cache.
        var tables = cache.Elements.Where(e => IsValidTable(cache, e)).ToList();
        foreach (var table in tables)
        {
            table.ElementType = UIElementType.Table;
            await ProcessTableAsync(table, cache);
        }
    }

    public Task<IEnumerable<FieldState>> GetFieldStateAsync(IEnumerable<IRawUiNodeElement> elements, CancellationToken cancellationToken)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Only innermost tables qualify, so an outer layout table wrapping a data table is skipped.
    /// </summary>
    private static bool IsValidTable(DOMCache cache, WebElementData el)
        => el.IsTableByTag() && !cache.GetChildren(el, e => e.IsTableByTag()).Any();

    private async Task ProcessTableAsync(WebElementData table, DOMCache cache)
    {
        var tableData = HTMLTableExtractor.ExtractTable(cache, table);
        // A table the extractor cannot read is left as it is, and its children stay active.
        if (tableData == null)
            return;

        table.ExtractedTable = await DataTableGenerator.GenerateTableAsync(_driverService,
            tableData, new GenerateTableSettings { ValueProvider = HTMLTableExtractor.DefaultValueProvider });

        cache.GetChildren(table).ForEach(e => e.Ignore());
    }
}
