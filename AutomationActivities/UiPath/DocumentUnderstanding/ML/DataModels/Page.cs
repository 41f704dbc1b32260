using Newtonsoft.Json;

namespace UiPath.DocumentUnderstanding.ML.DataModels
{
    /// <summary>
    /// Only "page_rotation" is read from each page entry.
    /// </summary>
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    internal class Page
    {
        [Newtonsoft.Json.JsonProperty("page_rotation")]
        public int PageRotation { get; set; }
    }
}
