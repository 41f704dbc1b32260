/*
 * Pairs a collection of setting keys with a callback receiving SettingsValueChangedArgs; both
 * properties default to null.
 */
using System;
using System.Collections.Generic;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Settings
{
    [FeatureRequirement(Constants.SettingsV5)]
    public sealed class SettingsObserver
    {
        public IReadOnlyCollection<string> Keys { get; set; }

        public Action<SettingsValueChangedArgs> ValueChanged { get; set; }
    }
}
