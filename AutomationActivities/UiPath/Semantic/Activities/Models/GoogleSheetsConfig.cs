/*
 * Configuration for Google Sheets access, serialized with Newtonsoft.Json. The client secret
 * carries an Encrypted attribute, Scopes is never serialized, and the selector list is written
 * under the name Selectors.
 */
using UiPath.Semantic.Activities.Attributes;

namespace UiPath.Semantic.Activities.Models;
internal class GoogleSheetsConfig
{
    /// <summary>
    /// A single shared static array. Each new config's Scopes points to this same instance, so
    /// changing its elements affects every config that still uses the default.
    /// </summary>
    private static readonly string[] s_defaultScopes = new string[]
    {
        "https://www.googleapis.com/auth/spreadsheets"
    };

    public string ClientId { get; set; }

    [Encrypted]
    public string ClientSecret { get; set; }

    [Newtonsoft.Json.JsonIgnore]
    public string[] Scopes { get; set; } = s_defaultScopes;

    public string AppName { get; set; }

    [Newtonsoft.Json.JsonProperty("Selectors")]
    public string[] SelectedRangeElementSelectors { get; set; }
    public string[] Domains { get; set; }
}
