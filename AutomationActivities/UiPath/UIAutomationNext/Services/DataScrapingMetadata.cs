using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// The driver's metadata of the picked columns: the table container, its page metadata and
    /// whether it is a table of SAP's web UI.
    /// </summary>
    internal class DataScrapingMetadata : IDataScrapingMetadata
    {
        public DataScrapingMetadata(UiDataScrapingMetadata metadata)
        {
            NativeTableContainer = metadata.tableContainer == null ? null : new UiNodeX(metadata.tableContainer);
            NativeTableMetadata = metadata.tableMetadata;
            IsSapWebTable = metadata.isSapWebTable;
        }

        public IUiNodeX NativeTableContainer { get; }

        public string NativeTableMetadata { get; }

        public bool IsSapWebTable { get; }
    }
}
