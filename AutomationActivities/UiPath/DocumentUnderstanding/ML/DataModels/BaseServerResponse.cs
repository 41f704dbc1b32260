using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
namespace UiPath.DocumentUnderstanding.ML.DataModels
{
    [ExcludeFromCodeCoverage]
    internal abstract class BaseServerResponse
    {
        /// <summary>
        /// Maps the "api_version" property of the response.
        /// </summary>
        [JsonProperty("api_version")]
        public string ApiVersion { get; set; }
        /// <summary>
        /// This property has no JSON mapping attribute.
        /// </summary>
        public string RawResponse { get; set; }
    }
}
