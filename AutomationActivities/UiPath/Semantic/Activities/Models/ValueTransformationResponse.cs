/*
 * Result of a value transformation; the source value and error map to the JSON names source_value
 * and err.
 */
using Newtonsoft.Json;

namespace UiPath.Semantic.Activities.Models
{
    internal class ValueTransformationResponse
    {
        [JsonProperty("source_value")]
        public string SourceValue { get; set; }

        public string Command { get; set; }

        public string Type { get; set; }

        public string Result { get; set; }

        [JsonProperty("err")]
        public string Error { get; set; }
    }
}
