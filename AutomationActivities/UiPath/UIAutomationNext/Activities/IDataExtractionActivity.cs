/*
 * Contract for extraction activities: metadata and settings arguments, a maximum result count, a
 * limit type and a next-link target.
 */
using System.Activities;

using UiPath.UIAutomationNext.Models.ExtractData;

namespace UiPath.UIAutomationNext.Activities;

internal interface IDataExtractionActivity
{
    InArgument<string> ExtractMetadata { get; set; }

    InArgument<string> ExtractDataSettings { get; set; }

    InArgument<int> MaximumResults { get; set; }

    LimitType LimitExtractionTo { get; set; }

    TargetAnchorable NextLink { get; set; }
}
