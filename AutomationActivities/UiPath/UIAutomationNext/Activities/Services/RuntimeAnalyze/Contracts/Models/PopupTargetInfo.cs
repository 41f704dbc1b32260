/*
 * Models a popup target as either a native app target or an anchorable page target, each reducing
 * its DTO to a selector through GetSelector; the live node is kept out of JSON.
 */
using Newtonsoft.Json;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts.Models
{
    internal abstract record PopupTargetInfo
    {
        [JsonIgnore]
        public IUiNodeX? PopupTargetNodeX { get; init; }

        public abstract string? GetSelector();
    }

    internal record NativePopupTargetInfo : PopupTargetInfo
    {
        public TargetAppDto? PopupTarget { get; set; }

        public override string? GetSelector()
        {
            return PopupTarget?.Selector;
        }
    }

    internal record PagePopupTargetInfo : PopupTargetInfo
    {
        public TargetAnchorableDto? PopupTarget { get; set; }

        public override string? GetSelector()
        {
            // String concatenation treats null as empty, so a null PopupTarget gives an empty
            // string rather than null.
            return PopupTarget?.ScopeSelector + PopupTarget?.PartialSelector;
        }
    }
}
