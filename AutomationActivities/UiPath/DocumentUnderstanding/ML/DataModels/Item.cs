using Newtonsoft.Json;
using System.Collections.Generic;
using UiPath.DocumentUnderstanding.ML.Converters;

namespace UiPath.DocumentUnderstanding.ML.DataModels
{
    /// <summary>
    /// Rows are built only by ItemConverter; opt-in serialization exposes no member by default.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    [JsonConverter(typeof(ItemConverter))]
    internal class Item
    {
        public Item(Dictionary<string, ItemData> fields)
        {
            Fields = fields;
        }

        public Dictionary<string, ItemData> Fields { get; }
    }

    internal class ItemData
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("value_raw")]
        public string UnformattedValue { get; set; }

        /// <summary>
        /// Confidence is a float, so a non-numeric confidence makes the conversion throw and
        /// ItemConverter skips the entry.
        /// </summary>
        [JsonProperty("confidence")]
        public float Confidence { get; set; }

        [JsonProperty("page")]
        public int Page { get; set; }

        [JsonProperty("boxes")]
        public Box[] Boxes { get; set; }
    }
}
