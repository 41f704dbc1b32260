/*
 * Holds a rectangle as four integer edges, which are read from and written to JSON under the
 * one-letter keys l, t, r and b.
 */
using Newtonsoft.Json;

namespace UiPath.Driver.Shared.DomDefines
{
    internal class Bounds
    {
        [JsonProperty(PropertyName = "l")]
        public int Left    { get; set; }
        [JsonProperty(PropertyName = "t")]
        public int Top     { get; set; }
        [JsonProperty(PropertyName = "r")]
        public int Right   { get; set; }
        [JsonProperty(PropertyName = "b")]
        public int Bottom  { get; set; }
    }
}
