using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.API.Models.ObjectRepositoryDesigners
{
    internal class EditTargetAnchorableRequest : RequestPayloadWithPrjSettings
    {
        /// <summary>
        /// Static, but marked JsonProperty so that Json.NET writes it; the value follows the class
        /// name.
        /// </summary>
        [JsonProperty]
        public static string RequestType { get; } = nameof(EditTargetAnchorableRequest);
    }
}
