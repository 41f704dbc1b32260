/*
 * String keys for connection filter properties; these values are camelCase, unlike the
 * nameof-based constants beside them.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.PackageBindings
{
    [FeatureRequirement(FeaturesSupport.PackageBindingsV4)]
    public static class ConnectionFilterProperties
    {
        public const string ParentFolderId = "parentFolderId";
        public const string ParentFolderName = "parentFolderName";
    }
}
