using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.API.Models.ObjectRepositoryDesigners
{
    internal class EditExtractDataRequest : RequestPayloadWithPrjSettings
    {
        /// <summary>
        /// Static, but marked JsonProperty so that Json.NET writes it; renaming the class changes
        /// the value sent.
        /// </summary>
        [JsonProperty]
        public static string RequestType { get; } = nameof(EditExtractDataRequest);
    }
}
