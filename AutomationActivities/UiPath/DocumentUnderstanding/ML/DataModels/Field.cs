using Newtonsoft.Json;
using System.Collections.Generic;

namespace UiPath.DocumentUnderstanding.ML.DataModels
{
    internal class Field
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("value_raw")]
        public string UnformattedValue { get; set; }

        /// <summary>
        /// Kept as a string here, unlike ItemData, where confidence is parsed as a float.
        /// </summary>
        [JsonProperty("confidence")]
        public string Confidence { get; set; }

        [JsonProperty("boxes")]
        public List<Box> Boxes { get; set; }

        /// <summary>
        /// Page is a non-nullable int, so a missing page deserializes to zero.
        /// </summary>
        [JsonProperty("page")]
        public int Page { get; set; }
    }
}
