/*
 * Describes one collected image for serialization; each instance gets a fresh GUID string Id.
 */
using System;
using System.ComponentModel;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

internal class CollectedImage
{
    [DefaultValue(false)]
    public bool IsApplication { get; set; }

    public string Id { get; set; } = Guid.NewGuid().ToString();

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string Content { get; set; }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string Name { get; set; }

    /// <summary>
    /// StringEnumConverter writes the enum member name instead of its number.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public CollectTime CollectTime { get; set; }
}
