using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// A column picked in the data scraping wizard: the table found under its first element, or
    /// the two elements it is correlated from, its names and what it extracts of them.
    /// </summary>
    internal class ColumnData
    {
        public IUiNodeX TableElement { get; set; }

        public IUiNodeX FirstElement { get; set; }

        public IUiNodeX SecondElement { get; set; }

        /// <summary>The name of the text column.</summary>
        public string Name { get; set; }

        /// <summary>The name of the URL column, when both text and URL are extracted.</summary>
        public string Name2 { get; set; }

        public bool ExtractText { get; set; } = true;

        public bool ExtractUrl { get; set; }
    }
}
