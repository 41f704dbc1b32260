using Newtonsoft.Json;

namespace UiPath.UIAutomationNext.API.Models.ObjectRepositoryDesigners
{
    internal class EditTargetAppRequest : RequestPayloadWithPrjSettings
    {
        /// <summary>
        /// Static, but marked JsonProperty so that Json.NET writes it; renaming the class changes
        /// this value.
        /// </summary>
        [JsonProperty]
        public static string RequestType { get; } = nameof(EditTargetAppRequest);
    }
}
