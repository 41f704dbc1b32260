// Stand-in for the native automation driver's data scraping metadata (the driver's COM server is
// not here): the element that holds the described columns and the extraction that reads them.
namespace UiPath
{
    public class StandInScrapingMetadata : UiDataScrapingMetadata
    {
        public StandInScrapingMetadata(UiNode tableContainer, string tableMetadata)
        {
            this.tableContainer = tableContainer;
            this.tableMetadata = tableMetadata;
        }

        public UiNode tableContainer { get; }

        public string tableMetadata { get; }

        public bool isSapWebTable => false;
    }
}
