/*
 * Holds OData-style query options (expand, filter, select, order, paging, count) for asset
 * requests; the nullable number and flag properties can stay unset.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api
{
    [FeatureRequirement(Constants.OrchestratorApiV1)]
    public class AssetRequestParameters
    {
        public string Expand { get; set; }
        public string Filter { get; set; }
        public string Select { get; set; }
        public string OrderBy { get; set; }
        public int? Top { get; set; }
        public int? Skip { get; set; }
        public bool? Count { get; set; }
    }
}
