using System;
using System.Data;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models.ExtractData;

namespace UiPath.UIAutomationNext.Activities.Models
{
    /// <summary>
    /// What a running extraction reads row by row: how to find the table, the metadata and settings
    /// the wizard wrote for it, the table the rows go to, the limit and the driver's session.
    /// </summary>
    internal class ExtractDataRequest
    {
        /// <summary>Finds the table again before each page is read.</summary>
        public Func<Task<IUiNodeX>> TargetSearchFunction { get; set; }

        public string Metadata { get; set; }

        /// <summary>The column formats, as <see cref="ScrapeTable"/> JSON.</summary>
        public string ExtractDataSettings { get; set; }

        /// <summary>Receives the extracted rows; starts empty.</summary>
        public DataTable DataTable { get; set; }

        public DataLimit Limit { get; set; }

        /// <summary>The driver's scraping session, cleaned up after each page.</summary>
        public string SessionId { get; set; }
    }
}
