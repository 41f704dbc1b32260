/*
 * One extraction configuration: table and next-link targets, edit settings and metadata strings,
 * result limit type and maximum, and a timestamp.
 */
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Models.ExtractData;

namespace UiPath.UIAutomationNext.Activities.Design.Client.Contracts
{
    public interface IExtractDataConfiguration
    {
        bool IsEdit { get; }

        TargetAnchorableDto TableTarget { get; }

        TargetAnchorableDto NextLinkTarget { get; }

        string EditSettings { get; }

        string EditMetadata { get; }

        LimitType LimitType { get; }

        int MaxResults { get; }

        long Timestamp { get; }
    }
}
