using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.API.Models.ObjectRepositoryDesigners
{
    internal class EditXMLRequest : RequestPayloadWithPrjSettings
    {
        /// <summary>
        /// Static, but marked JsonProperty so that Json.NET writes it; the value is the class name.
        /// </summary>
        [JsonProperty]
        public static string RequestType { get; } = nameof(EditXMLRequest);
    }
}
