/*
 * Carries the collection of changed setting identifiers passed to a SettingsObserver's
 * ValueChanged callback.
 */
using System.Collections.Generic;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Settings
{
    [FeatureRequirement(Constants.SettingsV5)]
    public sealed class SettingsValueChangedArgs
    {
        public IReadOnlyCollection<string> ChangedSettings { get; set; }
    }
}
