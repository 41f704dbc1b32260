/*
 * Settable data holder for one extraction configuration: an edit flag, the table and next-link
 * targets, the saved settings and metadata, a result limit and a timestamp. It contains no logic.
 */
using UiPath.UIAutomationNext.Activities.Design.Client.Contracts;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models.ExtractData;

namespace UiPath.UIAutomationNext.Activities.Design.Client.Models
{
    public class ExtractDataConfiguration : IExtractDataConfiguration
    {
        public bool IsEdit { get; set; }

        public TargetAnchorableDto TableTarget { get; set; }

        public TargetAnchorableDto NextLinkTarget { get; set; }

        public string EditSettings { get; set; }

        public string EditMetadata { get; set; }

        public LimitType LimitType { get; set; }

        public int MaxResults { get; set; }

        public long Timestamp { get; set; }
    }
}
