using Newtonsoft.Json;

namespace UiPath.DocumentUnderstanding.ML.DataModels
{
    internal class Box
    {
        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("boundingPoly")]
        public BoundingPoly BoundingPoly { get; set; }

        /// <summary>
        /// The page is nullable, so a box without a page has null here rather than zero.
        /// </summary>
        [JsonProperty("page")]
        public int? Page { get; set; }
    }
}
