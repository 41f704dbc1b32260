/*
 * Telemetry event serialized with Newtonsoft.Json. It has a name and a string-to-string map seeded
 * with the application name, and the map is left out of the JSON when it is null.
 */
using Newtonsoft.Json;

namespace UiPath.Semantic.Activities.Models;

using System.Collections.Generic;

using UiPath.UIAutomationNext.Extensions;

internal class TelemetryEvent
{
    public string Name { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public Dictionary<string, string> Data { get; set; }

    public TelemetryEvent(string appName) => Data = new Dictionary<string, string> { { "ApplicationName", appName } };

    public void Add(string name, string value)
    {
        EnsureDictionary();
        Data[name] = value;
    }

    public void Add<T>(string name, T value)
    {
        EnsureDictionary();
        // A null value is stored as null and any other value through ToString. Reusing a key
        // overwrites its earlier entry.
        Data[name] = value?.ToString();
    }

    public void AddValues<T>(string name, IEnumerable<T> value)
    {
        EnsureDictionary();
        // Serializes the whole sequence into one compact JSON string under a single key.
        Data[name] = value.ToJson(Formatting.None, false, true);
    }

    public static TelemetryEvent CreateCAIEvent(string name = null) => new TelemetryEvent("UiPath.ClipboardAI") { Name = name };

    private void EnsureDictionary()
    {
        // Recreates the map if a caller has set Data to null.
        Data ??= new Dictionary<string, string>();
    }
}
