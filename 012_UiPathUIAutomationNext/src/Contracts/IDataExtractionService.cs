using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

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
    }
}
