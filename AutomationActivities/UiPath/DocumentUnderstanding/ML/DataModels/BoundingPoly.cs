using Newtonsoft.Json;
using System.Collections.Generic;

namespace UiPath.DocumentUnderstanding.ML.DataModels
{
    internal class BoundingPoly
    {
        /// <summary>
        /// Maps the "vertices" array of the polygon.
        /// </summary>
        [JsonProperty("vertices")]
        public List<Vertex> Vertices { get; set; }
    }
}
