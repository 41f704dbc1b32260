using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// The text read from an area (by OCR or native scraping) and the words it is made of.
    /// </summary>
    internal class ScrapeResultModel
    {
        public ScrapeResultModel(string text, List<WordInfoModel> infos)
        {
            Text = text;
            Infos = infos;
        }

        public string Text { get; }

        public List<WordInfoModel> Infos { get; }
    }
}
