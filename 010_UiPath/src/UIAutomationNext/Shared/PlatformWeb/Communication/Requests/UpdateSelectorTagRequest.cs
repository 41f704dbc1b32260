using Newtonsoft.Json;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;
using UiPath.UIAutomationNext.Shared.Activities.Design.PlatformWeb.Communication;
using UiPath.UIAutomationNext.Shared.Communication.Responses;
using UiPath.UIAutomationNext.Shared.Designer;
using UiPath.UIAutomationNext.Shared.PlatformWeb.Communication.Utils;

namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Communication.Requests
{
    // ReSharper disable PropertyCanBeMadeInitOnly.Global
    // ReSharper disable UnusedAutoPropertyAccessor.Global

    record UpdateSelectorTagRequest
    {
        /// <summary>
        /// Whether the tag takes part in the selector; each entry in Attributes carries its own
        /// per-attribute request.
        /// </summary>
        public bool IsInSelector { get; init; }
        public UpdateSelectorAttributeRequest[] Attributes { get; init; }
    }
}
