/*
 * Describes a single setting of type T with a default and a string-returning validator.
 */
using System;

namespace UiPath.Studio.Activities.Api.Settings
{
    public class SingleValueEditorDescription<T> : SettingDescriptionBase<T>
    {
        public T DefaultValue { get; set; }

        public Func<T, string> Validate { get; set; }
    }
}
