/*
 * Carries the folder id, URL and connection id used when starting a UI connection.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.UiConnection
{
    [FeatureRequirement(Constants.UIConnectionServiceV1)]
    public sealed class ConnectionStartArgs
    {
        public long FolderId { get; set; }
        public string Url { get; set; }
        public string ConnectionId { get; set; }
    }
}
