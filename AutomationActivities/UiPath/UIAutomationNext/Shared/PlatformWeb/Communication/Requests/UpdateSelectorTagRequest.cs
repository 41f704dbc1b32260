/*
 * Record for a selector tag update: whether the tag is in the selector, plus an array of
 * per-attribute update requests.
 */
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Communication.Requests
{
    // ReSharper disable PropertyCanBeMadeInitOnly.Global
    // ReSharper disable UnusedAutoPropertyAccessor.Global

    record UpdateSelectorTagRequest
    {
        public bool IsInSelector { get; init; }
        public UpdateSelectorAttributeRequest[] Attributes { get; init; }
    }
}
