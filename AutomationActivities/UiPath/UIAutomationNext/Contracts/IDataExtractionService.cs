using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Extracts tables through the driver: the metadata of the picked columns, the native table it
    /// finds behind them, the pages of data read with that
    /// metadata.
    /// </summary>
    internal interface IDataExtractionService
    {
        Task<IDataScrapingMetadata> GetMetadataAsync(IEnumerable<IDataSourceColumn> columns, bool excludeUpdateEntryForUpdatedItems);

        IUiNodeX GetNativeTableContainer(IDataScrapingMetadata metadata);

        string GetNativeTableMetadata(IDataScrapingMetadata metadata);

        bool GetIsSapWebTableFlag(IDataScrapingMetadata metadata);

        Task<bool> ExtractPageDataAsync(IUiNodeX tableContainer, DataTable dataTable, string metadata, TimeoutToken timeoutToken);

        Task<string> ExtractDataAsync(IUiNodeX target, string metadata);

        bool ImportXmlData(string xmlData, DataTable dataTable);

        /// <summary>
        /// The metadata that extracts the columns; target is set to the element that holds them all.
        /// </summary>
        string GetMetadata(IEnumerable<ColumnData> columns, ref IUiNodeX target);

        string ExtractData(IUiNodeX target, string metadata);

        /// <summary>Marks on screen the elements of the column extracted under that name.</summary>
        void HighlightResults(IUiNodeX target, string columnName);

        void RemoveHighlightResults(IUiNodeX target);

        Task HighlightResultsAsync(IUiNodeX target, string columnName);

        /// <summary>Marks the elements of the column in the color of the selected column.</summary>
        Task HighlightSelectionAsync(IUiNodeX target, string columnName);

        /// <summary>
        /// Clears the marks; with removeExtractAttribute, also the attribute that the extraction set
        /// on the elements it read.
        /// </summary>
        Task RemoveHighlightResultsAsync(IUiNodeX target, bool removeExtractAttribute);

        /// <summary>
        /// Extracts with the metadata, at most maxResults rows (0: all) after the first skipped
        /// ones, and flags the elements read; null when nothing can be read.
        /// </summary>
        Task<IDataScrapingResult> ExtractDataAndFlagResultsAsync(IUiNodeX target, string metadata, int maxResults, int skipped);

        /// <summary>
        /// Adds the rows of source to target under the formats of the columns.
        /// </summary>
        void ApplyColumnFormats(IEnumerable<Models.ExtractData.DataColumn> formats, DataTable source, DataTable target);
    }
}
