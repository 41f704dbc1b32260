/*
 * Enumerates scraped table data row by row. Each row maps a column's reference name to a
 * UiNodeInfo that holds the cell text; only the first column also carries its UI node. The first
 * MoveNext reads the column formats and scrapes the first batch. Later calls scrape again, past
 * the rows already taken, once every buffered row has been read. Each pass locates the target
 * anew, imports the results into a scratch table, filters it, merges it into the request's
 * DataTable, trims it to the row limit and buffers the new rows. The request table's row count
 * drives both the skip count and the stop checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.ExtractData;
using UiPath.UIAutomationNext.Properties;
using DataColumn = UiPath.UIAutomationNext.Models.ExtractData.DataColumn;

namespace UiPath.UIAutomationNext.Activities.Helpers
{
    internal partial class UiNodeInfoEnumerator : IEnumerator<IDictionary<string, UiNodeInfo>>
    {
        private readonly ExtractDataRequest _request;
        private readonly IDataExtractionService _dataExtractionService;
        private readonly IDriverService _driverService;
        private readonly FilterArgument _filter;
        /// <summary>
        /// Time allowed for one extraction pass, passed to each pass's TimeoutToken.
        /// </summary>
        private readonly int _timeout;
        /// <summary>
        /// When true, a failing pass is swallowed and enumeration ends with the rows gathered so
        /// far.
        /// </summary>
        private readonly bool _continueOnError;
        private readonly CancellationToken _token;

        /// <summary>
        /// Holds every row produced by all passes; the enumerator only ever appends to it.
        /// </summary>
        private readonly List<Dictionary<string, UiNodeInfo>> _rows = new List<Dictionary<string, UiNodeInfo>>();
        /// <summary>
        /// Stays at -1 until the first MoveNext, so the first row read is at index 0.
        /// </summary>
        private int _currentIndex = -1;
        private int _pageCount;
        private IUiNodeX _target;
        private bool _anyFormatChanged;
        /// <summary>
        /// Set when a pass is cancelled, finds no nodes, adds no rows or reaches the limit. After
        /// that, MoveNext only drains the buffer.
        /// </summary>
        private bool _stopExtraction;
        private bool _rowsFiltered;
        /// <summary>
        /// The request table's row count when the last follow-up pass started. An unchanged count
        /// on the next attempt means that pass added nothing.
        /// </summary>
        private int _prevProcessedRows;

        /// <summary>
        /// Reading before the first successful MoveNext indexes -1 and throws.
        /// </summary>
        public IDictionary<string, UiNodeInfo> Current => _rows[_currentIndex];

        object IEnumerator.Current => Current;

        /// <summary>
        /// Remains null until the first MoveNext, which makes it the flag that triggers
        /// initialization.
        /// </summary>
        internal List<DataColumn> ColumnFormats { get; private set; }
        
        internal UiNodeInfoEnumerator(
            ExtractDataRequest request,
            FilterArgument filter,
            IDataExtractionService dataExtractionService,
            IDriverService driverService,
            int timeout,
            bool continueOnError,
            CancellationToken cancellationToken)
        {
            _request = request;
            _dataExtractionService = dataExtractionService;
            _driverService = driverService;
            _filter = filter;
            _timeout = timeout;
            _continueOnError = continueOnError;
            _token = cancellationToken;
        }

        public void Dispose() { }

        /// <summary>
        /// The first call extracts the first rows. Once they are all read, the table is extracted
        /// again past the rows already taken, until a pass adds no rows, the limit is reached or
        /// the extraction stopped.
        /// </summary>
        public bool MoveNext()
        {
            if (ColumnFormats is null)
            {
                // The call blocks until scraping completes, and its exceptions reach the caller
                // unwrapped.
                InitializeAsync(_token).GetAwaiter().GetResult();
            }
            else if (_currentIndex + 1 >= _rows.Count && !_stopExtraction)
            {
                ExtractNextRowsAsync(_token).GetAwaiter().GetResult();
            }

            if (_currentIndex + 1 >= _rows.Count)
            {
                return false;
            }

            _currentIndex++;
            return true;
        }

        private async Task ExtractNextRowsAsync(CancellationToken token)
        {
            // Rows already in the request table become the skip count for the next scrape. For
            // example, with 20 rows and a Max limit of 20, extraction stops here.
            var processedRows = _request.DataTable.Rows.Count;
            if (processedRows == _prevProcessedRows ||
                (_request.Limit.Type == LimitType.Max && _request.Limit.Count > 0 && processedRows >= _request.Limit.Count))
            {
                _stopExtraction = true;
                return;
            }

            _prevProcessedRows = processedRows;
            await ExtractToDataTableAsync(token, processedRows);
        }

        public void Reset() => _currentIndex = 0;

        private async Task InitializeAsync(CancellationToken token)
        {
            // Column formats come from the serialized extract settings; with no formats, the list
            // is empty.
            var scrapeTable = ScrapeTable.Deserialize(_request.ExtractDataSettings);

            _target = null;
            _pageCount = 1;
            ColumnFormats = scrapeTable.Formats?.OfType<DataColumn>().ToList() ?? new List<DataColumn>();
            // If any column format was changed, merging later goes through ApplyColumnFormats
            // instead of a plain DataTable.Merge.
            _anyFormatChanged = ColumnFormats.Any(format => format.IsChanged());
            await ExtractToDataTableAsync(token);
        }

        private async Task ExtractToDataTableAsync(CancellationToken token, int processedRows = 0)
        {
            var newRows = new List<Dictionary<string, UiNodeInfo>>();
            try
            {
                // A cancelled token ends extraction quietly instead of throwing.
                if (token.IsCancellationRequested)
                {
                    _stopExtraction = true;
                    return;
                }

                // A new timeout is created for each pass.
                var timeoutToken = new TimeoutToken(_timeout, token);

                // The target is searched again on every pass. The finally block uses it to send
                // the cleanup request.
                _target = await _request.TargetSearchFunction();
                var sourceDataTable = new DataTable();
                var previousRowCount = _request.DataTable.Rows.Count;

                // Scraping goes into a scratch table so that filtering and skipping do not touch
                // rows already in the request table.
                var nodes = await ExtractPageDataAsync(_target, sourceDataTable, _request.Metadata, timeoutToken, processedRows);

                if (_anyFormatChanged)
                {
                    _dataExtractionService.ApplyColumnFormats(ColumnFormats, sourceDataTable, _request.DataTable);
                }
                else
                {
                    // Columns missing from the request table are added and existing changes are
                    // preserved. The merge runs even when no nodes came back.
                    _request.DataTable.Merge(sourceDataTable, true, MissingSchemaAction.Add);
                }

                if (nodes is null)
                {
                    _stopExtraction = true;
                    return;
                }

                // For example, with a limit of 10 and 13 rows after the merge, 3 rows are removed
                // from the end and each node list is shortened by 3.
                if (_request.Limit.Type == LimitType.Max && _request.Limit.Count > 0 && _request.DataTable.Rows.Count >= _request.Limit.Count)
                {
                    var truncatedCount = TruncateTable(_request.DataTable, _request.Limit.Count);
                    if (truncatedCount != 0)
                    {
                        for (var i = 0; i < nodes.Count; i++)
                        {
                            nodes[i] = nodes[i].Take(nodes[i].Count - truncatedCount).ToList();
                        }
                    }
                }


                // Only the rows this pass added to the request table are turned into dictionaries.
                var newCount = _request.DataTable.Rows.Count - previousRowCount;
                // The new rows are read from the request table starting just past the current
                // index; on the first pass that is row 0.
                var currentIndex = _currentIndex;

                for (var j = 0; j < newCount; j++)
                {
                    var newRow = new Dictionary<string, UiNodeInfo>();
                    currentIndex++;

                    for (var i = 0; i < _request.DataTable.Columns.Count; i++)
                    {
                        UiNodeX node = null;
                        // Only the first column carries a UI node; the other cells carry text
                        // only.
                        if (i == 0)
                        {
                            node = nodes[i][j];
                        }

                        var nodeData = new UiNodeInfo(node, _request.DataTable.Rows[currentIndex][i].ToString());
                        newRow.Add(ColumnFormats[i].ReferenceName, nodeData);
                    }

                    newRows.Add(newRow);
                }
            }
            catch (Exception)
            {
                // When errors are tolerated, the exception is dropped. Rows built before the
                // failure are still buffered, and the caller's next MoveNext sees no new rows.
                if (!_continueOnError)
                {
                    throw;
                }
            }
            finally
            {
                if (_target is not null)
                {
                    try
                    {
                        // The scrape session is cleaned up on the target after every pass, even a
                        // failing one. A cleanup failure is only traced as a warning.
                        await _dataExtractionService.ExtractDataAsync(_target,
                            $"<cleanup session_id_attr=\"{_request.SessionId}\"/>");
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.TraceWarning($"Extract data cleanup failed: {e.Message}");
                    }
                }
            }

            if (newRows.Count > 0)
            {
                _rows.AddRange(newRows);
            }
        }

        private async Task<List<List<UiNodeX>>> ExtractPageDataAsync(
            IUiNodeX target,
            DataTable dataTable,
            string metadata,
            TimeoutToken timeoutToken,
            int processedRows = 0)
        {
            List<List<UiNodeX>> nodes = null;
            // Polls the target until an import ends the loop, no result comes back, or the time
            // runs out.
            while (!timeoutToken.IsCancellationRequested)
            {
                // We should not skip any records if we have a filter in order to check all records with the predicate.
                var skipped = _filter is not null ? 0 : processedRows;
                
                // We can limit what we scrape only if we have no filter and the settings from uses are to limit the number of processed rows
                var scrapeResult = await _dataExtractionService.ExtractDataAndFlagResultsAsync(target, metadata,
                    _filter is null && _request.Limit.Type == LimitType.Max ? _request.Limit.Count : 0, skipped);
                // With no result, the loop stops, and nodes stays null unless an earlier round
                // produced rows.
                if (scrapeResult is null)
                {
                    break;
                }

                var prevRowCount = dataTable.Rows.Count;
                // The import's negated result decides whether polling stops once this round's data
                // is taken.
                var result =
                    !_dataExtractionService.ImportXmlData(scrapeResult.GetData(), dataTable);
                // Nodes of the first column are collected only in rounds that added rows, so they
                // line up with the table rows.
                if (prevRowCount < dataTable.Rows.Count)
                {
                    nodes ??= new List<List<UiNodeX>>();
                    if (nodes.Count == 0)
                    {
                        nodes.Add(scrapeResult.GetColumn(0).ToList());
                    }
                    else
                    {
                        nodes[0].AddRange(scrapeResult.GetColumn(0));
                    }
                }

                if (result)
                {
                    break;
                }

                // If the timeout elapses before the import ends the loop, the pass fails with a
                // timeout. Otherwise it waits one second and scrapes again.
                if (timeoutToken.IsTimedOut)
                {
                    throw new TimeoutException(UiPath_UIAutomationNext.DataScrapingTimeoutException);
                }

                await Task.Delay(1000);
            }

            // Filtering
            if (dataTable.Rows.Count > 0 && _filter is not null)
            {
                // Each row's criterion columns are copied into a dictionary by column name and
                // tested with the filter's predicate. Rows that fail, and their nodes, are
                // removed.
                var predicate = _filter.GetPredicate();
                var rowDictionary = new Dictionary<string, string>();
                var rowsToRemove = new List<DataRow>();
                var indexesToRemove = new List<int>();
                var index = 0;
                foreach (DataRow row in dataTable.Rows)
                {
                    foreach (var criterion in _filter.Filters)
                    {
                        rowDictionary[criterion.Criterion] = row[criterion.Criterion].ToString();
                    }

                    if (!predicate(rowDictionary))
                    {
                        rowsToRemove.Add(row);
                        indexesToRemove.Add(index);
                    }

                    index++;
                }

                _rowsFiltered = rowsToRemove.Count > 0;
                foreach (var row in rowsToRemove)
                {
                    dataTable.Rows.Remove(row);
                }

                foreach (var nodeList in nodes)
                {
                    // Remove elements sequentially to simplify the iteration logic
                    for (var i = 0; i < indexesToRemove.Count; i++)
                    {
                        // The indexes are in ascending order, so each earlier removal shifts the
                        // later ones down by one. For example, indexes {1, 3} become RemoveAt(1)
                        // and then RemoveAt(2).
                        nodeList.RemoveAt(indexesToRemove[i] - i);
                    }
                }

                // With a filter, the scrape started from the top, so the first processedRows rows
                // that passed it are the ones already in the request table. They are dropped here
                // from both the nodes and the scratch table.
                if (processedRows > 0)
                {
                    for (int j = 0; j < nodes.Count; j++)
                    {
                        nodes[j] = nodes[j].Skip(processedRows).ToList();
                    }
                    
                    // Remove the already scraped rows from the previous page
                    for (var i = 0; i < processedRows; i++)
                    {
                        dataTable.Rows.RemoveAt(0);
                    }
                }
            }

            return nodes;
        }

        /// <summary>
        /// Truncates the given DataTable by removing rows from the end until the table reaches the specified maximum number of results.
        /// </summary>
        /// <param name="dt">The DataTable to be truncated.</param>
        /// <param name="maximumResults">The desired maximum number of rows after truncation.</param>
        /// <returns>The number of rows that were removed during the truncation process.</returns>
        private static int TruncateTable(DataTable dt, int maximumResults)
        {
            // A limit of zero or less means no limit, so nothing is removed.
            if (maximumResults <= 0)
            {
                return 0;
            }

            var total = dt.Rows.Count;
            var deletedCount = 0;
            // Removes rows from the end. For example, 13 rows with a maximum of 10 removes rows
            // 12, 11 and 10 and returns 3.
            while (total > maximumResults)
            {
                dt.Rows.RemoveAt(--total);
                deletedCount++;
            }

            return deletedCount;
        }
    }
}
