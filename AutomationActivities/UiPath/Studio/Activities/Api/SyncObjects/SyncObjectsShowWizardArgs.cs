/*
 * Argument for showing the sync objects wizard, holding one object-browser focus flag.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.SyncObjects
{
    [FeatureRequirement("SyncObjectsV2")]
    public sealed class SyncObjectsShowWizardArgs
    {
        public bool FocusObjectBrowser { get; set; }
    }
}
