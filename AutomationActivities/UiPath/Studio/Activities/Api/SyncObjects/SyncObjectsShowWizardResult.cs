/*
 * Result of showing the sync objects wizard, reduced to one success flag.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.SyncObjects
{
    [FeatureRequirement("SyncObjectsV2")]
    public sealed class SyncObjectsShowWizardResult
    {
        public bool IsSuccess { get; set; }
    }
}
