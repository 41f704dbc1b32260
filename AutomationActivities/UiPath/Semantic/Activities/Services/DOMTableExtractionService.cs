/*
 * Matches tables detected by computer vision to DOM table elements and fills each match with a
 * scraped DataTable. For each CV table, tag-based table elements around its center are tried from
 * smallest to largest. A cell with content inside the chosen element seeds the extraction
 * provider, and the element is then marked as a CV-sourced table. Extraction failures are sent to
 * telemetry and yield a null table.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models.ExtractData;

namespace UiPath.Semantic.Activities.Services;

internal class DOMTableExtractionService : IDOMTableExtractionService
{
    private readonly IDOMDataExtractionProvider _dataExtractionProvider;
    private readonly ISemanticTelemetryService _telemetryService;
    private readonly ITaggedLogger _logger;

    public DOMTableExtractionService(
        IDOMDataExtractionProvider dataExtractionProvider,
        ISemanticTelemetryService telemetryService,
        ITaggedLoggerFactory factory)
    {
        _dataExtractionProvider = dataExtractionProvider;
        _telemetryService = telemetryService;
        _logger = factory.Create<DOMTableExtractionService>();
    }

    public async Task CollectTablesByCVAsync(DOMCache cache, CancellationToken token)
    {
        // Nothing happens without CV table data; CV tables with no rows are skipped below.
        if (cache.CVData?.Tables is null)
        {
            return;
        }

        foreach (var target in cache.CVData.Tables.Where(t => t.Rows.Count > 0))
        {
            var center = target.Area.Center();

            WebElementData tableCandidate = null;
            foreach (var ancestor in cache.Elements
                         .Where(e => e.IsTableByTag() && e.AbsoluteRegion.Contains(center))
                         .OrderBy(e => e.AbsoluteRegion.Area()))
            {
                var containedArea = ancestor.AbsoluteRegion;
                // Each region is clipped to the CV image area before comparison, so parts outside
                // the analysed image don't count.
                containedArea.Intersect(cache.CVData.ImageArea);
                // A match is a clipped region lying inside the CV area or similar to it at 0.70;
                // later, larger matches replace earlier ones.
                if (target.Area.Contains(containedArea) || target.Area.IsSimilar(containedArea, 0.70))
                {
                    tableCandidate = ancestor;
                }

                // Once a region covers the whole CV table, larger ancestors are not examined, so
                // the chosen candidate is the largest match found up to that point.
                if (containedArea.Contains(target.Area))
                {
                    break;
                }
            }

            if (tableCandidate is null)
            {
                continue;
            }

            var firstValidCell = cache.GetChildren(tableCandidate, IsValidTableCell).FirstOrDefault();
            if (firstValidCell?.Node is null)
            {
                continue;
            }

            // Extraction starts from the first valid cell node, not from the table element itself.
            var data = await ExtractDataTableAsync(firstValidCell.Node, token);

            tableCandidate.ExtractedTable = data;
            // The element is tagged as a CV table whatever the extraction returned.
            tableCandidate.ElementType = UIElementType.Table;
            tableCandidate.ElementTypeSource = ElementTypeSource.CV;
        }

        bool IsValidTableCell(WebElementData td)
        {
            if (td.IsTableCellByTag() is false)
            {
                return false;
            }

            var area = td.AbsoluteRegion;
            // Cells whose width or height is 5 or less are rejected.
            if (area.Width <= 5 || area.Height <= 5)
            {
                return false;
            }

            // A cell counts when it has valid text itself, or when GetChildren finds a visible
            // element with valid text or an input.
            return td.IsValidTextElement() || cache
                .GetChildren(td, e => e.IsHidden is false && (e.IsValidTextElement() || e.IsInputElement()))
                .FirstOrDefault() is not null;
        }
    }

    private async Task<DataTable> ExtractDataTableAsync(IUiNodeX table, CancellationToken token)
    {
        try
        {
            var scrapeService = _dataExtractionProvider.GetDataExtraction();

            var columnMetadata = new SemanticDataSourceColumn { Nodes = [table] };
            var metadata = await scrapeService.GetMetadataAsync([columnMetadata], true);
            // Missing metadata or a cancellation ends extraction with null.
            if (metadata is null || token.IsCancellationRequested)
            {
                return null;
            }

            var tableContainer = scrapeService.GetNativeTableContainer(metadata);
            var tableMetadata = scrapeService.GetNativeTableMetadata(metadata);

            if (string.IsNullOrWhiteSpace(tableMetadata))
            {
                return null;
            }

            var dt = new DataTable();
            var result = await scrapeService.ExtractPageDataAsync(
                tableContainer,
                dt,
                tableMetadata,
                TimeoutToken.FromCancellationToken(token));
            if (result == false)
            {
                return null;
            }

            // Empty columns and rows are stripped first; a table left with no columns or no rows
            // yields null.
            dt.RemoveEmptyColumns(false).RemoveEmptyRows();

            if (dt.Columns.Count > 0 && dt.Rows.Count > 0)
            {
                return dt;
            }
        }
        catch (Exception ex)
        {
            _telemetryService.SendException(ex);
        }

        return null;
    }
}
