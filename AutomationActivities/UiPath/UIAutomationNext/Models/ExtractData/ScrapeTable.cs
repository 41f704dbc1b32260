using System.Collections.Generic;
using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.Models.ExtractData;

/// <summary>
/// The settings of an extracted table that the wizard stores in the activity's ExtractDataSettings
/// (as JSON) and the runtime reads back: the formats of its columns.
/// </summary>
internal class ScrapeTable
{
    public List<DataColumn> Formats { get; set; } = new List<DataColumn>();

    /// <summary>
    /// Empty settings give a table with no formats.
    /// </summary>
    public static ScrapeTable Deserialize(string settings) =>
        string.IsNullOrWhiteSpace(settings) ? new ScrapeTable() : JsonConvert.DeserializeObject<ScrapeTable>(settings);
}
