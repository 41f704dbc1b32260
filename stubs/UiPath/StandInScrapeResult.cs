// Stand-in for the native automation driver's scrape result (the driver's COM server is not here):
// the text that the stand-in node read.
namespace UiPath
{
    public class StandInScrapeResult : UiScrapeResult
    {
        public StandInScrapeResult(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }
}
