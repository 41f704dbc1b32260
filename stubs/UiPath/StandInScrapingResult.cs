// Stand-in for the native automation driver's data scraping result (the driver's COM server is not
// here): the extracted rows as XML and the elements that each column's cells were read from.
namespace UiPath
{
    public class StandInScrapingResult : UiDataScrapingResult
    {
        private readonly StandInUiNode[][] _columns;

        public StandInScrapingResult(string xmlData, StandInUiNode[][] columns)
        {
            this.xmlData = xmlData;
            _columns = columns;
        }

        public string xmlData { get; }

        public UiNode[] GetColumn(int index) => _columns[index];
    }
}
