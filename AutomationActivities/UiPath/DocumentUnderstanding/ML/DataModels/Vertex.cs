using Newtonsoft.Json;

namespace UiPath.DocumentUnderstanding.ML.DataModels
{
    internal class Vertex
    {
        /// <summary>
        /// The coordinates are read as doubles from "x" and "y".
        /// </summary>
        [JsonProperty("x")]
        public double X { get; set; }

        [JsonProperty("y")]
        public double Y { get; set; }
    }
}
