using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// What the driver returns of one scraping pass: the rows as XML data, and for a column the
    /// elements its cells were read from.
    /// </summary>
    internal interface IDataScrapingResult
    {
        string GetData();

        IEnumerable<UiNodeX> GetColumn(int index);
    }
}
