/*
 * Tags visible elements whose role marks them as tables as framework-typed tables, then turns each
 * framework-based table into a DataTable built from an accessibility-based reading of its markup.
 * ExtractTablesAsync only picks up elements that are already typed as Table with a framework-based
 * source, so it finds the tables tagged here only if UpdateElementsAsync has run first. Table
 * contents are read through the shared driver service. Field-state queries are not supported.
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
               DOMExtractorFrameworkFeatures.DisableAIBasedAnchors |
               DOMExtractorFrameworkFeatures.DisableGeometricalAnchors
)]
partial class DOMExtractorDynamicsFinanceFramework : IDOMExtractorFramework, IDOMElementValidation
{
    private readonly IDriverService _driverService;

    public DOMExtractorDynamicsFinanceFramework(IDriverService driverService)
    {
        _driverService = driverService;
    }

    public Task UpdateElementsAsync(DOMCache cache, DOMExtractorOptions options, CancellationToken token)
    {
        // Hidden elements are skipped, so a table that is hidden at update time never becomes a
        // Table here and is not extracted later.
        var tables = cache.Elements.Where(el => !el.IsHidden && el.IsTableByRole());
        tables.ForEach(x =>
        {
            x.ElementType = UIElementType.Table;
            x.ElementTypeSource = ElementTypeSource.Framework;
        });

        return Task.CompletedTask;
    }

    public async Task ExtractTablesAsync(DOMCache cache, bool isSource, CancellationToken token)
    {
        var frameworkExtractedTables = cache.Elements
            .Where(e => e.ElementType == UIElementType.Table && e.ElementTypeSource.IsFrameworkBased())
            .ToList();

        foreach (var table in frameworkExtractedTables)
        {
            // Tables are awaited one after another, so driver calls for different tables never
            // overlap.
            await UpdateTableElementAsync(cache, table);
        }
    }

    private async Task UpdateTableElementAsync(DOMCache cache, WebElementData table)
    {
        // Inner tables are not extracted separately, and cells are located by accessibility roles
        // rather than raw HTML structure; a null result leaves the element untouched, with no
        // ExtractedTable and its children still live.
        var domTable = HTMLTableExtractor.ExtractTable(cache, table, new HTMLTableExtractorSettings { EnableInnerTableExtraction = false, Mode = HTMLTableExtractorMode.AccessibilityBased });
        if (domTable == null)
            return;

        var dataTable = await DataTableGenerator.GenerateTableAsync(_driverService, domTable, new GenerateTableSettings { EnablePopulateInnerText = false, ValueProvider = HTMLTableExtractor.DefaultValueProvider });
        table.ExtractedTable = dataTable;

        // Once the data sits in ExtractedTable, every child of the table is marked ignored, so its
        // cells are represented only through the table.
        cache.GetChildren(table).ForEach(child => child.Ignore());
    }

    public Task<IEnumerable<FieldState>> GetFieldStateAsync(IEnumerable<IRawUiNodeElement> elements, CancellationToken cancellationToken)
    {
        // Callers must not rely on field state for this framework; the call always throws.
        throw new NotSupportedException();
    }
}
