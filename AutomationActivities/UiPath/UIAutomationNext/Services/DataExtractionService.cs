using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using DataColumn = UiPath.UIAutomationNext.Models.ExtractData.DataColumn;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Extracts tables through the driver node's data scraping: the metadata is XML that the
    /// driver's ExtractData runs on the table's container, and the extracted data is XML too, one
    /// element a row under its root, one child element a cell.
    /// </summary>
    internal class DataExtractionService : IDataExtractionService
    {
        private const int PollInterval = 1000;

        private readonly IDriverService _driverService;

        public DataExtractionService(IDriverService driverService)
        {
            _driverService = driverService;
        }

        /// <summary>
        /// The driver describes the columns from the elements picked for each of them, one array of
        /// driver nodes a column.
        /// </summary>
        public Task<IDataScrapingMetadata> GetMetadataAsync(IEnumerable<IDataSourceColumn> columns, bool excludeUpdateEntryForUpdatedItems) => Task.Run(() =>
        {
            var nodes = columns.Select(column => column.GetNodes().Select(node => node.AsDriver()).Where(node => node != null).ToArray()).ToArray();
            var first = nodes.SelectMany(column => column).FirstOrDefault() ?? throw new InvalidOperationException("The columns hold no driver node.");
            var metadata = first.ExtractMetadata(nodes.Cast<object>().ToArray());
            return metadata == null ? null : (IDataScrapingMetadata)new DataScrapingMetadata(metadata);
        });

        public IUiNodeX GetNativeTableContainer(IDataScrapingMetadata metadata) => metadata?.NativeTableContainer;

        public string GetNativeTableMetadata(IDataScrapingMetadata metadata) => metadata?.NativeTableMetadata;

        public bool GetIsSapWebTableFlag(IDataScrapingMetadata metadata) => metadata?.IsSapWebTable == true;

        /// <summary>
        /// Reads the page again, once a second, while the driver has no data for it yet; false when
        /// nothing can be read.
        /// </summary>
        public async Task<bool> ExtractPageDataAsync(IUiNodeX tableContainer, DataTable dataTable, string metadata, TimeoutToken timeoutToken)
        {
            while (!timeoutToken.IsCancellationRequested)
            {
                var result = await ExtractDataAndFlagResultsAsync(tableContainer, metadata, 0, 0);
                if (result == null)
                {
                    return false;
                }

                if (!ImportXmlData(result.GetData(), dataTable))
                {
                    return true;
                }

                if (timeoutToken.IsTimedOut)
                {
                    throw new TimeoutException(UiPath_UIAutomationNext.DataScrapingTimeoutException);
                }

                await Task.Delay(PollInterval);
            }

            return false;
        }

        public Task<string> ExtractDataAsync(IUiNodeX target, string metadata) => Task.Run(() => ExtractData(target, metadata));

        /// <summary>
        /// Adds the rows of the data to the table, adding the columns it lacks. True while the
        /// import is incomplete: the driver gave no data yet.
        /// </summary>
        public bool ImportXmlData(string xmlData, DataTable dataTable)
        {
            if (string.IsNullOrWhiteSpace(xmlData))
            {
                return true;
            }

            var rows = new DataSet();
            rows.ReadXml(new StringReader(xmlData), XmlReadMode.InferSchema);
            if (rows.Tables.Count > 0)
            {
                dataTable.Merge(rows.Tables[0], true, MissingSchemaAction.Add);
            }

            return false;
        }

        /// <summary>
        /// Each column is read as text, as URL or as both, under its names, from the selectors of
        /// its two elements relative to the element that holds them all; a column picked as a
        /// table is read as that table.
        /// </summary>
        public string GetMetadata(IEnumerable<ColumnData> columns, ref IUiNodeX target)
        {
            columns = columns.ToList();
            var nodes = columns.SelectMany(column => new[] { column.TableElement, column.FirstElement, column.SecondElement })
                .Select(node => node.AsDriver()).Where(node => node != null).ToList();
            var container = nodes.Count == 1 ? nodes[0] : CommonAncestor(nodes);
            target = new UiNodeX(container);

            var extract = new XElement("extract");
            foreach (var column in columns)
            {
                if (column.TableElement != null)
                {
                    extract.Add(new XElement("extract-table", new XAttribute("get_columns_name", 1), new XAttribute("get_empty_columns", 1),
                        new XAttribute("columns_name_source", "Longest")));
                    continue;
                }

                var samples = new[] { column.FirstElement, column.SecondElement }.Where(node => node != null)
                    .SelectMany(node => XElement.Parse($"<sample>{node.AsDriver().GetRelativeSelector(container)}</sample>").Elements()).ToList();
                if (column.ExtractText)
                {
                    extract.Add(new XElement("column", new XAttribute("exact", 1), new XAttribute("name", column.Name ?? string.Empty),
                        new XAttribute("attr", "text"), samples));
                }

                if (column.ExtractUrl)
                {
                    extract.Add(new XElement("column", new XAttribute("exact", 1), new XAttribute("name", (column.ExtractText ? column.Name2 : column.Name) ?? string.Empty),
                        new XAttribute("attr", "href"), samples));
                }
            }

            return extract.ToString(SaveOptions.DisableFormatting);
        }

        public string ExtractData(IUiNodeX target, string metadata) => _driverService.ExtractData(target, metadata);

        /// <summary>
        /// Highlighting is a command of the driver's data scraping, sent as metadata to the table's
        /// container, like the cleanup of a scraping session.
        /// </summary>
        public void HighlightResults(IUiNodeX target, string columnName) =>
            Command(target, new XElement("highlight", new XAttribute("column_name", columnName ?? string.Empty)));

        public void RemoveHighlightResults(IUiNodeX target) => Command(target, new XElement("remove-highlight"));

        public Task HighlightResultsAsync(IUiNodeX target, string columnName) => Task.Run(() => HighlightResults(target, columnName));

        public Task HighlightSelectionAsync(IUiNodeX target, string columnName) => Task.Run(() =>
            Command(target, new XElement("highlight", new XAttribute("column_name", columnName ?? string.Empty), new XAttribute("selection", 1))));

        public Task RemoveHighlightResultsAsync(IUiNodeX target, bool removeExtractAttribute) => Task.Run(() =>
            Command(target, new XElement("remove-highlight", new XAttribute("remove_extract_attr", removeExtractAttribute ? 1 : 0))));

        public Task<IDataScrapingResult> ExtractDataAndFlagResultsAsync(IUiNodeX target, string metadata, int maxResults, int skipped) => Task.Run(() =>
        {
            var result = target.AsDriver()?.ExtractData(metadata);
            return result == null ? null : (IDataScrapingResult)new DataScrapingResult(result, maxResults, skipped);
        });

        /// <summary>
        /// Deleted columns are left out, renamed ones take their new names; the rows are added at the
        /// end of the target.
        /// </summary>
        public void ApplyColumnFormats(IEnumerable<DataColumn> formats, DataTable source, DataTable target)
        {
            var kept = formats.Where(format => !format.IsDeleted && source.Columns.Contains(format.ReferenceName))
                .Select(format => (From: source.Columns[format.ReferenceName], To: string.IsNullOrWhiteSpace(format.Name) ? format.ReferenceName : format.Name))
                .ToList();
            foreach (var (from, to) in kept.Where(column => !target.Columns.Contains(column.To)))
            {
                target.Columns.Add(to, from.DataType);
            }

            foreach (DataRow row in source.Rows)
            {
                var added = target.NewRow();
                kept.ForEach(column => added[column.To] = row[column.From]);
                target.Rows.Add(added);
            }
        }

        /// <summary>No command goes to no element: the wizard clears its marks before any is found.</summary>
        private void Command(IUiNodeX target, XElement command)
        {
            if (target != null)
            {
                ExtractData(target, command.ToString());
            }
        }

        /// <summary>The nearest element that holds all the nodes.</summary>
        private static UiNode CommonAncestor(IReadOnlyList<UiNode> nodes)
        {
            for (var ancestor = nodes[0].Parent(); ancestor != null; ancestor = ancestor.Parent())
            {
                if (nodes.Skip(1).All(node => IsUnder(node, ancestor)))
                {
                    return ancestor;
                }
            }

            throw new InvalidOperationException("The columns' elements have no common ancestor.");
        }

        private static bool IsUnder(UiNode node, UiNode ancestor)
        {
            for (var parent = node.Parent(); parent != null; parent = parent.Parent())
            {
                if (parent.IsEqual(ancestor))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
