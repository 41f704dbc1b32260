/*
 * Describes one element as JSON: its own id and its parent's id, its name, role, class name, an
 * integer type and its bounds, each under a short key such as elem or pos.
 */
using Newtonsoft.Json;

namespace UiPath.Driver.Shared.DomDefines
{
    internal class UiaDomNode
    {
        [JsonProperty(PropertyName = "elem")]
        public UiaNodeId? Element { get; set; }
        [JsonProperty(PropertyName = "parent")]
        public UiaNodeId? Parent  { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string? Name       { get; set; }
        [JsonProperty(PropertyName = "role")]
        public string? Role       { get; set; }
        [JsonProperty(PropertyName = "class")]
        public string? Classname  { get; set; }
        [JsonProperty(PropertyName = "type")]
        public int Type           { get; set; }
        /// <summary>
        /// Newtonsoft leaves this null when the JSON has no pos key.
        /// </summary>
        [JsonProperty(PropertyName = "pos")]
        public Bounds? Bounds     { get; set; }
    }
}
