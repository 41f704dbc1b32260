using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;
using UiPath.DocumentUnderstanding.ML.Converters;

namespace UiPath.DocumentUnderstanding.ML.DataModels
{
    [ExcludeFromCodeCoverage]
    [JsonObject(MemberSerialization.OptIn)]
    internal class Response : BaseServerResponse
    {
        /// <summary>
        /// This property is read through FieldsConverter, which handles both the list and the
        /// grouped response layouts.
        /// </summary>
        [JsonProperty("fields")]
        public Fields Fields { get; set; }

        [JsonProperty("pages")]
        public Page[] Pages { get; set; }

        [JsonProperty("saved_payload_id")]
        public string SavedPayloadId { get; set; }
    }
}
