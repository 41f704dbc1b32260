using System.Data;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Extensions;
using UiPath.UIAutomationNext.Extensions;

using Formatting = Newtonsoft.Json.Formatting;

namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Represents the extracted data from a selected UI element.
/// </summary>
public class UIExtractedData
{
	private readonly Dictionary<string, string>? _data;

	/// <summary>
	/// Copies the input, so later changes to the caller's dictionary do not show here. Null input
	/// gives empty data.
	/// </summary>
	public UIExtractedData(Dictionary<string, string> data)
        => _data = data?.ToDictionary(d => d.Key, d => d.Value) ?? new Dictionary<string, string>();

    internal UIExtractedData(Schema schema)
    {
        var elements = schema?.GetElements()?.ToArray();

        // A null schema or a schema with no elements yields empty data rather than a null
        // dictionary.
        if (elements.IsNullOrEmpty())
        {
            _data = new Dictionary<string, string>();
            return;
        }
        
        // ToDictionary throws if two elements share an identifier or an identifier is null.
        _data = elements.ToDictionary(
            e => e.GetIdentifier(),
            e => e.Value);
    }

    /// <summary>
    /// A null name or a missing key returns null instead of throwing.
    /// </summary>
    public string? this[string name] => name != null && _data!.TryGetValue(name, out var value) ? value : null;

    /// <summary>
    /// Converts UIExtractedData To DataTable
    /// </summary>
    /// <param name="data">Data to be converted</param>
    public static implicit operator DataTable(UIExtractedData data) => data.AsDataTable();

    /// <summary>
    /// Converts UIExtractedData To DataTable
    /// </summary>
    public DataTable AsDataTable()
    {
        // One column per key and a single row. Empty data gives a table with no columns and one
        // blank row.
        DataTable dt = new DataTable();
        _data!.ForEach(kv => dt.Columns.Add(kv.Key));

        DataRow row = dt.NewRow();
        // All columns are added before this, so every key has a column when the row is filled.
        _data!.ForEach(kv => row[kv.Key] = kv.Value);

        dt.Rows.Add(row);

        return dt;
    }

    /// <summary>
    /// Converts UIExtractedData To Dictionary
    /// </summary>
    public IReadOnlyDictionary<string, string> AsDictionary() => _data!;

    /// <summary>
    /// Serializes data object to JSON
    /// </summary>
    public string ToJson() => _data.ToJson(Formatting.Indented, false, true);

    /// <summary>
    /// The data formatted as Key: Value on each different line
    /// </summary>
    /// <returns>A string representation of the extracted data</returns>
    public override string ToString() => string.Join(Environment.NewLine, _data!.Select(kv => kv.Key + ": " + kv.Value));
}
