/*
 * Identifies an element by a 64-bit window value and a string id.
 */
using System;
using Newtonsoft.Json;

namespace UiPath.Driver.Shared.DomDefines
{
    internal class UiaNodeId
    {
        [JsonProperty(PropertyName = "wnd")]
        public Int64 Wnd { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string? RuntimeId { get; set; }
    }
}
